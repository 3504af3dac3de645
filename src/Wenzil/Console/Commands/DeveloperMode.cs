/*
 * Console command handlers that switch Globals.debugMode on or off from a TRUE/FALSE argument,
 * answer a one-word joke command, brighten the scene by changing and cloning its directional
 * light, or jump to a fixed level by passing a key to LoadLevelCommand.Execute. Each handler takes
 * the console's argument array and returns the text the console prints.
 */
using UnityEngine;
using Wenzil.Console;

namespace Wenzil.Console.Commands
{
    public static class DeveloperMode
    {
        public static readonly string name = "DEVELOPER";
        public static readonly string description = "Toggles developer mode features & visualizations.";
        public static readonly string usage = "DEVELOPER true / DEVELOPER false";

        public static string Execute(params string[] args)
        {
            if (args.Length == 0)
            {
                return "Must specify TRUE or FALSE after command";
            }

            return SetDeveloper(args[0]);
        }

        private static string SetDeveloper(string stateString)
        {
            bool newState = false;
            // Upper-casing makes the match case-insensitive, so "true", "True" and "TRUE" all
            // enable it, and the replies echo this upper-cased form rather than the typed text.
            string state = stateString.ToUpper();

            if (state == "TRUE")
            {
                newState = true;
            }
            else if (state == "FALSE")
            {
                newState = false;
            } 
            else
            {
                return $"Did not understand {stateString}!";
            }

            // Comparing before assigning lets a repeated request report "already set" instead of
            // claiming a change.
            if (Globals.debugMode == newState)
            {
                return $"Developer mode was already set to {state}!";
            }

            Globals.debugMode = newState;

            return $"Developer mode set to {state}";
        }

        public static string ExecuteFuckResponse(params string[] args)
        {
            if (args.Length == 0)
            {
                return "FUCK what?";
            }

            if (args[0].ToUpper() == "ANAMANAGUCHI")
            {
                return "Ok haha";
            }
            else
            {
                return "No lol";
            }
        }

        public static string ExecuteFullbright(params string[] args)
        {
            Light directional = GameObject.Find("Directional Light").GetComponent<Light>();
            directional.shadows = LightShadows.None;
            directional.bounceIntensity = 1;

            // Shadows and bounce intensity are set before the clone is made, so the copy starts
            // with the same settings.
            GameObject directionalDark = Object.Instantiate(directional.gameObject);
            // Turning the copy 180 degrees about its own up axis makes it shine from the opposite
            // side and light faces the original misses; each call adds one more copy.
            directionalDark.transform.Rotate(0, 180, 0, Space.Self);

            return "Fullbright hack on";
        }

        public static string ExecutePlaySandbox(params string[] args)
        {
            // The key must match one of LoadLevel's upper-case cases, and the loader's own reply
            // is discarded in favour of a fixed one.
            LoadLevelCommand.Execute(new string[] { "DEVELOPER_SANDBOX" });
            return "Done :)";
        }

        public static string ExecuteTitleScreen(params string[] args)
        {
            LoadLevelCommand.Execute(new string[] { "TITLE_SCREEN" });
            return "Done :)";
        }

        public static string ExecuteChapter0(params string[] args)
        {
            LoadLevelCommand.Execute(new string[] { "CHAPTER0_INTRO" });
            return "Done :)";
        }
    }
}
