/*
 * Static values shared across scenes, such as the scene name GameManager stores before the loading
 * screen and the debug flag.
 */
using UnityEngine;

public class Globals {

    public static string sceneToLoad;
    public static bool debugMode = false;

    public static bool[] songsToExportValues;

    public static bool hasPlayed;
}
