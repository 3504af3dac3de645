namespace Wenzil.Console
{
    /// <summary>
    /// A console command's work: it takes the typed arguments and returns the reply.
    /// </summary>
    public delegate string ConsoleCommandCallback(params string[] args);
}
