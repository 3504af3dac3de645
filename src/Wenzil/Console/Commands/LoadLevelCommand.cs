/*
 * Maps a small set of case-insensitive level keys to scene names and starts loading through an
 * intermediate loading scene, or prints a colour-coded list of keys. With no argument, the
 * command's help text and the list are returned together, and the key "list" returns the list
 * alone. The target scene is handed over through Globals.sceneToLoad rather than loaded directly.
 */
using System;
using UnityEngine;

namespace Wenzil.Console.Commands
{
    public static class LoadLevelCommand
    {
        public static readonly string name = "LOADLEVEL";
        public static readonly string description = "Load a new level. Type 'LOADLEVEL list' to see available levels.";
        public static readonly string usage = "LOADLEVEL levelname";

        public static string Execute(params string[] args)
        {
            if (args.Length == 0)
            {
                return HelpCommand.Execute(name) + "\n" + GetAvailableSceneList();
            }

            return LoadLevel(args[0]);
        }

        private static string GetAvailableSceneList()
        {
            // Built once and appended after any entry whose scene is active; the entry keys differ
            // from the scene names checked, so title_screen is marked when the active scene is
            // "Loader".
            string currentSceneString = " (CURRENTLY LOADED)";
            currentSceneString = Utils.SetStringRichColor(currentSceneString, Color.green);

            string sceneList = "SCENES:\n";
            sceneList += "LOADLEVEL " + Utils.SetStringRichColor("title_screen", Color.cyan);
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Loader")
            {
                sceneList += currentSceneString;
            }
            sceneList += "\n";

            sceneList += "LOADLEVEL " + Utils.SetStringRichColor("chapter0_intro", Color.cyan);
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "capsule_cutscene")
            {
                sceneList += currentSceneString;
            }
            sceneList += "\n";

            // These red entries carry their newline inside the coloured text and have no matching
            // case in LoadLevel, so typing one returns the "data not found" reply.
            sceneList += "LOADLEVEL " + Utils.SetStringRichColor("(CORRUPTED) credits\n", Color.red);
            sceneList += "LOADLEVEL " + Utils.SetStringRichColor("(CORRUPTED) chapter2_village_crafting2\n", Color.red);
            sceneList += "LOADLEVEL " + Utils.SetStringRichColor("(CORRUPTED) chapter4_investor_demo_vertical_slice\n", Color.red);
            sceneList += "LOADLEVEL " + Utils.SetStringRichColor("(CORRUPTED) chapter6_destroying_the_cube_alternate_boss\n", Color.red);

            sceneList += "LOADLEVEL " + Utils.SetStringRichColor("developer_sandbox", Color.cyan);
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "developer_sandbox")
            {
                sceneList += currentSceneString;
            }
            sceneList += "\n";

            return sceneList;
        }

        private static string LoadLevel(string scene)
        {
            string newLevel = string.Empty;
            // Keys are compared upper-cased, so "Developer_Sandbox" and "developer_sandbox" both
            // map to the developer_sandbox scene.
            if (scene.ToUpper() == "DEVELOPER_SANDBOX")
            {
                newLevel = "developer_sandbox";
            }
            else if (scene.ToUpper() == "CHAPTER0_INTRO")
            {
                newLevel = "capsule_cutscene";
            }
            else if (scene.ToUpper() == "TITLE_SCREEN")
            {
                newLevel = "Loader";
            }
            else if (scene.ToUpper() == "LIST")
            {
                return GetAvailableSceneList();
            }
            else
            {
                return $"Load Level FAILED: {scene} data not found";
            }

            try
            {
                // The target is stored before LoadingScreen is requested, so the global already
                // holds it when that scene loads; if either step throws, the reply names the key
                // that was requested.
                Globals.sceneToLoad = newLevel;
                UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
            }
            catch
            {
                return $"Failed to load {scene}.";
            }

            return "Done :)";
        }

    }
}
