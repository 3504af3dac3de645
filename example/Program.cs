using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads the title screen and runs frames at a steady step. Each line read from standard
/// input is typed into the developer console, and what the console shows is printed. End of input
/// or Application.Quit ends it.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 60f;
    static bool _quit;
    static Wenzil.Console.ConsoleController _shownConsole;
    static int _shownLength;

    public static void Main()
    {
        Engine.ThrowExceptions = Environment.GetEnvironmentVariable("THROW") == "1";
        SceneManager.sceneLoaded += Scenes.Build;
        Application.quitting += () => _quit = true;
        SceneManager.LoadScene("Loader");
        Run(2f);
        string line;
        while (!_quit && (line = System.Console.ReadLine()) != null)
        {
            if (RM.consoleController == null)
                Run(1f);
            try
            {
                RM.consoleController.SetOpen(true);
                RM.consoleController.SubmitLine(line);
            }
            catch (Exception e)
            {
                // As the engine does with a script's exception: it is logged and the game goes on.
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
            ShowConsole();
            Run(3f);
        }
        Debug.Log("Stopped in scene " + SceneManager.GetActiveScene().name + (RM.control != null ? ", state " + RM.control.GetState() : ""));
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds && !_quit; t += FrameTime)
        {
            Engine.Step(FrameTime);
            ShowConsole();
        }
    }

    /// <summary>
    /// Prints what the console shows that has not been printed yet.
    /// </summary>
    static void ShowConsole()
    {
        if (RM.consoleController == null)
            return;
        if (RM.consoleController != _shownConsole)
        {
            _shownConsole = RM.consoleController;
            _shownLength = 0;
        }
        string text = _shownConsole.consoleText.text;
        if (text.Length > _shownLength)
        {
            System.Console.WriteLine(text.Substring(_shownLength).TrimStart('\n'));
            _shownLength = text.Length;
        }
    }
}
