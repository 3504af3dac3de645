/*
 * Immutable description of a console command that pairs its name and help text with the callback
 * to run.
 */
using System;

namespace Wenzil.Console
{
    public struct ConsoleCommand
    {
        public ConsoleCommand(string name, string description, string usage, ConsoleCommandCallback callback)
        {
            this.name = name;
            // Whitespace-only text is normalized: the description becomes empty and usage gets a
            // placeholder, while non-blank text is kept untrimmed.
            this.description = String.IsNullOrEmpty(description.Trim()) ? String.Empty : description;
            this.usage = String.IsNullOrEmpty(usage.Trim()) ? "No usage information provided" : usage;
            this.callback = callback;
        }

        public string name { get; private set; }
        public string description { get; private set; }
        public string usage { get; private set; }
        public ConsoleCommandCallback callback { get; private set; }
    }
}
