/*
 * Shows one string of texts at a time. OnChangePage steps forward or back, clamping at the first
 * and last page, plays a flip sound and blanks the panel so Update fades it back in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiPageComputer : MonoBehaviour
{
    public string[] texts;
    public CanvasGroup alphaGroup;
    public Text textBox;
    private int currentIndex = 0;
    public AudioClip pageFlipClip;

	void Start () 
    {
        textBox.text = texts[currentIndex];
	}
	
	void Update () 
    {
        alphaGroup.alpha = Mathf.Lerp(alphaGroup.alpha, 1, 5f * Time.deltaTime);
	}

    public void OnChangePage(bool up)
    {
        if(up)
        {
            currentIndex++;
        }
        else
        {
            currentIndex--;
        }
        currentIndex = Mathf.Clamp(currentIndex, 0, texts.Length-1);
        AudioClipUtil.PlayClip(pageFlipClip, Random.Range(0.95f, 1.05f));
        textBox.text = texts[currentIndex];
        alphaGroup.alpha = 0f;
    }
        
}
