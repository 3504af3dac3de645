using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Wenzil.Console.Commands;

namespace Wenzil.Console
{
    /// <summary>
    /// The developer console: it keeps its lines in a Text, runs typed lines as commands, and opens
    /// and closes with the ` key.
    /// </summary>
    public class ConsoleController : MonoBehaviour
    {
        public GameObject consoleHolder;
        public Text consoleText;

        List<string> _lines = new List<string>();
        bool _isOpen;

        void Start()
        {
            RM.consoleController = this;
            RegisterCommands();
            consoleHolder.SetActive(false);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.BackQuote))
                SetOpen(!_isOpen);
        }

        static void RegisterCommands()
        {
            ConsoleCommandsDatabase.RegisterCommand(HelpCommand.name, HelpCommand.description, HelpCommand.usage, HelpCommand.Execute);
            ConsoleCommandsDatabase.RegisterCommand(DeveloperMode.name, DeveloperMode.description, DeveloperMode.usage, DeveloperMode.Execute);
            ConsoleCommandsDatabase.RegisterCommand(Gravity.name, Gravity.description, Gravity.usage, Gravity.Execute);
            ConsoleCommandsDatabase.RegisterCommand(LoadLevelCommand.name, LoadLevelCommand.description, LoadLevelCommand.usage, LoadLevelCommand.Execute);
            // DeveloperMode's other commands are named after their methods.
            ConsoleCommandsDatabase.RegisterCommand("FUCK", "Answers back.", "FUCK something", DeveloperMode.ExecuteFuckResponse);
            ConsoleCommandsDatabase.RegisterCommand("FULLBRIGHT", "Lights the level from both sides, without shadows.", "FULLBRIGHT", DeveloperMode.ExecuteFullbright);
            ConsoleCommandsDatabase.RegisterCommand("PLAYSANDBOX", "Loads the developer sandbox.", "PLAYSANDBOX", DeveloperMode.ExecutePlaySandbox);
            ConsoleCommandsDatabase.RegisterCommand("TITLESCREEN", "Goes back to the title screen.", "TITLESCREEN", DeveloperMode.ExecuteTitleScreen);
            ConsoleCommandsDatabase.RegisterCommand("CHAPTER0", "Loads the first chapter.", "CHAPTER0", DeveloperMode.ExecuteChapter0);
        }

        /// <summary>
        /// Takes a typed line: echoes it, runs its first word as the command with the rest as
        /// arguments, and adds the reply.
        /// </summary>
        public void SubmitLine(string line)
        {
            AddLine("> " + line);
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            string[] args = new string[words.Length - 1];
            Array.Copy(words, 1, args, 0, args.Length);
            AddLine(ConsoleCommandsDatabase.ExecuteCommand(words[0], args));
        }

        public void ForceNewLine(string line, bool open)
        {
            AddLine(line);
            if (open)
                SetOpen(true);
        }

        public void SetOpen(bool open)
        {
            if (_isOpen == open)
                return;
            _isOpen = open;
            consoleHolder.SetActive(open);
            // The title screen has no control manager, so there the console only shows and hides.
            if (RM.control == null)
                return;
            if (open)
                RM.control.SetState(ControlManager.State.Console);
            else if (RM.control.CompareState(ControlManager.State.Console))
                RM.control.ReturnToLastState();
        }

        void AddLine(string line)
        {
            _lines.Add(line);
            consoleText.text = string.Join("\n", _lines);
        }
    }
}
