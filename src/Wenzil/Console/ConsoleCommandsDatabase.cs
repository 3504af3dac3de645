/*
 * Keeps the console commands in a single static dictionary keyed by name, ignoring case.
 * ConsoleController fills it, and ExecuteCommand looks up the typed word and runs its callback
 * with the remaining words as arguments.
 */
using System;
using System.Collections.Generic;

namespace Wenzil.Console
{
    /// <summary>
    /// The registered console commands. Names match in any case.
    /// </summary>
    public static class ConsoleCommandsDatabase
    {
        static Dictionary<string, ConsoleCommand> database = new Dictionary<string, ConsoleCommand>(StringComparer.OrdinalIgnoreCase);

        public static IEnumerable<ConsoleCommand> commands
        {
            get { return database.Values; }
        }

        public static void RegisterCommand(string command, string description, string usage, ConsoleCommandCallback callback)
        {
            // A name that is already present is replaced without an error. This matters because
            // each console's Start registers the same commands again.
            database[command] = new ConsoleCommand(command, description, usage, callback);
        }

        public static bool TryGetCommand(string command, out ConsoleCommand result)
        {
            return database.TryGetValue(command, out result);
        }

        public static string ExecuteCommand(string command, params string[] args)
        {
            ConsoleCommand retrieved;
            if (!TryGetCommand(command, out retrieved))
            {
                return $"Unknown command {command}. Type HELP for the list of commands.";
            }
            // The callback's string is passed back as the reply.
            return retrieved.callback(args);
        }
    }
}
