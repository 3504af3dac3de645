/*
 * Outside the editor, asks each configured font to render a fixed character set into its texture
 * at the set size and style, so those glyphs are in the atlas before text first draws. Each font
 * gets its own coroutine that handles one character per frame.
 */
using UnityEngine;
 using System.Collections;
 public class CacheFonts : MonoBehaviour
 {
 
     private static readonly string kPrecacheFontGlyphsString =
         "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()-_+=~`[]{}|\\:;\"\'<>,.?/ "; //Caching these characters helps pre-compute the texture atlas
    
     public CacheFont[] myCustomFonts;

     void Awake()
     {
        if(Application.isEditor)
            return;

        if(myCustomFonts != null)
         {
             for(int i = 0; i < myCustomFonts.Length; i++)
                StartCoroutine(PrecacheFontGlyphs(myCustomFonts[i].theFont, myCustomFonts[i].fontSize, myCustomFonts[i].fontStyle, kPrecacheFontGlyphsString));
         }
     }
    
     [System.Serializable]
     public struct CacheFont
     {
         public Font theFont;
         public int fontSize;
         public FontStyle fontStyle;
     }
    
    
     private IEnumerator PrecacheFontGlyphs(Font theFont, int fontSize, FontStyle style, string glyphs)
     {
         for (int i = 0; i < glyphs.Length; i++)
         {
                Debug.Log("yep");
            // Requesting one character and then yielding spreads the atlas work across frames
            // instead of doing it all in one frame.
            theFont.RequestCharactersInTexture(glyphs[i].ToString(), fontSize, style);
            yield return null;
        }
     }

     void OnGUI()
     {
     }
 }
