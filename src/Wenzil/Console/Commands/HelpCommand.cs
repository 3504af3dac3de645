/*
 * Answers the HELP console command. With no arguments it lists every registered command with its
 * description. Otherwise it describes only the command named by the first argument and ignores the
 * rest.
 */
namespace Wenzil.Console.Commands
{
    public static class HelpCommand
    {
        public static readonly string name = "HELP";
        public static readonly string description = "Lists the commands, or tells how to use one.";
        public static readonly string usage = "HELP / HELP command";

        public static string Execute(params string[] args)
        {
            if (args.Length == 0)
            {
                return ListCommands();
            }

            return DescribeCommand(args[0]);
        }

        private static string ListCommands()
        {
            string list = "COMMANDS:";
            // The dictionary's values come in no defined order, so the list may not follow the
            // order of registration.
            foreach (ConsoleCommand command in ConsoleCommandsDatabase.commands)
            {
                list += "\n" + command.name + ": " + command.description;
            }
            return list;
        }

        private static string DescribeCommand(string commandName)
        {
            ConsoleCommand command;
            // The lookup ignores case, so "HELP help" describes HELP itself.
            if (!ConsoleCommandsDatabase.TryGetCommand(commandName, out command))
            {
                return $"No help for {commandName}: there is no such command.";
            }
            return $"{command.name}: {command.description}\nUsage: {command.usage}";
        }
    }
}
