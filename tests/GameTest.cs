/*
 * Shared base for the game tests: it resets the engine, the global RM references and the Globals
 * flags before each test, seeds the random generator, captures standard output into Log and
 * restores it on disposal. A static constructor hooks scene loading so every loaded scene is built
 * by Scenes.Build and its name recorded in Loaded. Because these are all static, the assembly
 * attribute runs tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Fungus;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, with the start's scenes, and reads what was logged.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Names of scenes loaded during the current test, in load order; cleared by each constructor.
    /// </summary>
    protected static readonly List<string> Loaded = new List<string>();
    readonly TextWriter _out = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    static GameTest()
    {
        SceneManager.sceneLoaded += Scenes.Build;
        SceneManager.sceneLoaded += (scene, mode) => Loaded.Add(scene.name);
    }

    protected GameTest()
    {
        Engine.Reset();
        Engine.ThrowExceptions = true;
        // Nulls every public static field of RM so no reference survives from a previous test.
        foreach (FieldInfo f in typeof(RM).GetFields(BindingFlags.Public | BindingFlags.Static))
            f.SetValue(null, null);
        Globals.sceneToLoad = null;
        Globals.debugMode = false;
        Globals.hasPlayed = false;
        Globals.songsToExportValues = null;
        // A fixed seed of 7 keeps random-dependent behaviour the same across runs.
        UnityEngine.Random.InitState(7);
        Loaded.Clear();
        Console.SetOut(Log);
    }

    public void Dispose() { Console.SetOut(_out); }

    protected static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
            Engine.Step();
    }

    protected static void Run(float seconds) { Engine.Run(seconds); }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // Four frames let the new scene load and its objects start before the test continues.
        Step(4);
    }

    /// <summary>
    /// Passing active as false lets a test fill in fields before switching the object on.
    /// </summary>
    protected static T Make<T>(string name = "Object", bool active = true) where T : Component
    {
        GameObject g = new GameObject(name);
        g.SetActive(active);
        return g.AddComponent<T>();
    }

    protected static Transform Spot(string name, float x = 0, float y = 0, float z = 0)
    {
        Transform t = new GameObject(name).transform;
        t.position = new Vector3(x, y, z);
        return t;
    }

    protected static AudioClip Clip(string name = "clip", float seconds = 1f) { return Scenes.Clip(name, seconds); }

    protected static AudioSource Playing(AudioClip clip)
    {
        // Returns null when no source is currently playing that clip.
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip == clip);
    }

    protected static Block AddBlock(string name)
    {
        // Reuses an existing flowchart if one exists, so several blocks share the same chart.
        Flowchart chart = UnityEngine.Object.FindObjectOfType<Flowchart>() ?? Make<Flowchart>("Flowchart");
        Block block = chart.gameObject.AddComponent<Block>();
        block.blockName = name;
        return block;
    }

    /// <summary>
    /// Showing or hiding the say dialog is how this helper marks a block as running or stopped.
    /// </summary>
    protected static void SetBlockRunning(bool running) { SayDialog.GetSayDialog().gameObject.SetActive(running); }

    protected static void Near(float expected, float actual, float tolerance = 0.01f)
    {
        // The tolerance is inclusive, and the failure message shows both values.
        Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");
    }
}
