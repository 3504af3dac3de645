/*
 * Drives the developer console through its public controller, typing lines and reading back only
 * the output each line adds. Covers the help listing, developer mode, the fullbright lighting
 * hack, chapter and level loading, gravity parsing with clamping and labels, error replies for bad
 * input, and opening and closing with the backquote key. Scene choice matters: the sandbox allows
 * gravity changes and the loader scene rejects them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Wenzil.Console;
using Xunit;

public class ConsoleTests : GameTest
{
    /// <summary>
    /// Records the console text length first so only the new reply is returned, opening the console
    /// before submitting; the result includes the echoed command line.
    /// </summary>
    static string Type(string line)
    {
        ConsoleController console = RM.consoleController;
        int before = console.consoleText.text.Length;
        console.SetOpen(true);
        console.SubmitLine(line);
        return console.consoleText.text.Substring(before).Trim();
    }

    [Fact]
    public void TypedCommandsRunInALevel()
    {
        Load("developer_sandbox");
        string help = Type("HELP");
        // Each command appears in the help text on its own line as "NAME: ", which the leading
        // newline in the match checks.
        foreach (string name in new[] { "HELP", "DEVELOPER", "GRAVITY", "LOADLEVEL", "FUCK", "FULLBRIGHT", "PLAYSANDBOX", "TITLESCREEN", "CHAPTER0" })
            Assert.Contains("\n" + name + ": ", help);
        // The reply starts with the "> " echo of the typed line, followed by the confirmation.
        Assert.Equal("> developer TRUE\nDeveloper mode set to TRUE", Type("developer TRUE"));
        Assert.True(Globals.debugMode);
        Assert.EndsWith("Fullbright hack on", Type("FULLBRIGHT"));
        // Fullbright leaves exactly two lights, both without shadows and pointing in opposite
        // directions.
        Light[] lights = Object.FindObjectsOfType<Light>();
        Assert.Equal(2, lights.Length);
        Assert.All(lights, l => Assert.Equal(LightShadows.None, l.shadows));
        Near(-lights[0].transform.forward, lights[1].transform.forward);
        Assert.EndsWith("Done :)", Type("CHAPTER0"));
        // The chapter command replies at once but the scene change to capsule_cutscene is only
        // seen after six frames.
        Step(6);
        Assert.Equal("capsule_cutscene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RepliesToMissingWrongAndUnknownInput()
    {
        Load("Loader");
        Assert.EndsWith("Must specify TRUE or FALSE after command", Type("DEVELOPER"));
        // An argument other than TRUE or FALSE is rejected; setting FALSE when it already is FALSE
        // is reported as unchanged.
        Assert.EndsWith("Did not understand maybe!", Type("DEVELOPER maybe"));
        Assert.EndsWith("Developer mode was already set to FALSE!", Type("DEVELOPER false"));
        Assert.EndsWith("Must specify gravity factor after command. Default: [10]", Type("GRAVITY"));
        // A non-integer factor such as 9.5 is refused before the menu-scene check, while a valid 5
        // reaches that check and fails in the loader scene.
        Assert.EndsWith("Invalid gravity amount [9.5]. Default: [10]", Type("GRAVITY 9.5"));
        Assert.EndsWith("ERROR: Cannot set gravity in menu scene", Type("GRAVITY 5"));
        Assert.EndsWith("FUCK what?", Type("FUCK"));
        Assert.EndsWith("Ok haha", Type("fuck anamanaguchi"));
        Assert.EndsWith("No lol", Type("FUCK you"));
        Assert.EndsWith("Load Level FAILED: credits data not found", Type("LOADLEVEL credits"));
        Assert.EndsWith("Unknown command JUMP. Type HELP for the list of commands.", Type("JUMP high"));
        Assert.EndsWith("No help for JUMP: there is no such command.", Type("HELP JUMP"));
        Assert.EndsWith("LOADLEVEL: Load a new level. Type 'LOADLEVEL list' to see available levels.\nUsage: LOADLEVEL levelname", Type("HELP loadlevel"));
        // The level list tags one scene as currently loaded with coloured markup.
        Assert.Contains("LOADLEVEL <color=#00FFFF>title_screen</color><color=#00FF00> (CURRENTLY LOADED)</color>\n", Type("LOADLEVEL list"));
        Assert.Contains("Usage: LOADLEVEL levelname\nSCENES:\n", Type("LOADLEVEL"));
        // None of the replies above changes the active scene.
        Assert.Equal("Loader", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GravityIsClampedAndLabelled()
    {
        Load("developer_sandbox");
        // Pairs of typed value and expected reply: values at a threshold gain a label, values
        // between thresholds get none, and 500 is clamped to 100.
        string[] expected =
        {
            "0", "1 [SUPER-LOW (PARTY STYLE)]", "2", "2 [SUPER-LOW]", "5", "5 [MOON SHOES]", "7", "7 [LOW]", "10", "10 [DEFAULT-LAROLD]",
            "15", "15 [HIGH]", "50", "50 [SUPER-HIGH]", "99", "99 [BRUTAL]", "500", "100 [HELL-WORLD]"
        };
        for (int i = 0; i < expected.Length; i += 2)
            Assert.EndsWith("Gravity set to " + expected[i + 1], Type("GRAVITY " + expected[i]));
        // After the last pair, gravity is 100, seen as -98.1 on the physics y axis (100 scaled by
        // 0.981) and 100 on the first-person drifter.
        Near(-98.1f, Physics.gravity.y, 0.01f);
        Assert.Equal(100, Object.FindObjectOfType<FirstPersonDrifter>().gravity);
    }

    [Fact]
    public void BackquoteOpensAndClosesTheConsole()
    {
        Load("developer_sandbox");
        ConsoleController console = RM.consoleController;
        Assert.False(console.consoleHolder.activeSelf);
        // Backquote opens the console, enters the Console state and disables player movement;
        // pressing it again closes the console and returns to player control.
        Input.PressKey(KeyCode.BackQuote);
        Step();
        Assert.True(console.consoleHolder.activeSelf);
        Assert.Equal(ControlManager.State.Console, RM.control.GetState());
        Assert.False(RM.control.drifter.enabled);
        Input.PressKey(KeyCode.BackQuote);
        Step();
        Assert.False(console.consoleHolder.activeSelf);
        Assert.Equal(ControlManager.State.PlayerControl, RM.control.GetState());
    }
}
