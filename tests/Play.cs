/*
 * Test helpers that start a game run with chosen saved preferences, drive it with text commands
 * and read back scene state. A test calls Start or Level first, then Do, then the one-line getters
 * that find objects by name. Console output and player preferences are process-wide, so tests run
 * one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a new run of the game in a scene and plays it through the example's commands.</summary>
static class Play
{
    public static void Start(string scene, params (string key, int value)[] saved)
    {
        Engine.Restart(typeof(GuiManager).Assembly);
        Game.Scenes();
        // Preferences are written after the restart but before Engine.Load, so the loaded scene
        // can read them.
        foreach (var (key, value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Engine.Load(scene);
        Engine.Frame();
    }

    /// <summary>City level 2 (30 s) with the first car; Sound 1 unless saved says otherwise.</summary>
    public static void Level(string scene = "Level1", params (string key, int value)[] saved)
    {
        // Saved entries follow the defaults and are set in order, so a duplicate key wins: passing
        // ("Sound", 0) writes 1, then 0.
        Start(scene, [("CharacterSelected", 1), ("LevelSelected", 2), ("Sound", 1), .. saved]);
    }

    public static string Do(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Array.ForEach(commands, Game.Run);
        }
        finally
        {
            // Restored in finally so that a throwing command does not leave later output captured.
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    public static GameObject O(string name) => Engine.Find(name);
    public static bool On(string name) => O(name).activeInHierarchy;
    public static int Pref(string key) => PlayerPrefs.GetInt(key);
    public static string ClipOf(string name) => O(name).GetComponent<Animation>().played;
    public static string TextOf(string name) => O(name).GetComponent<Text>().text;
    public static float ValueOf(string name) => O(name).GetComponent<Slider>().value;
    public static string SpriteOf(string name) => O(name).GetComponent<SpriteRenderer>().sprite.name;
    public static Rigidbody2D Body(string name) => O(name).GetComponent<Rigidbody2D>();
    public static bool Music => O("Main Camera").GetComponent<AudioSource>().enabled;
}
