using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as example/ does, with its own empty PlayerPrefs file, and drives it
// with the player's typed commands.
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly string prefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
        NPBinding.Billing.paidInTests.Clear();
        Console.SetOut(output);
        Game.Setup();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
    }

    // What the game printed so far.
    protected string Printed
    {
        get { return output.ToString(); }
    }

    protected static void Set(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    protected static int Get(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    protected static void Play(string scene, params string[] commands)
    {
        Assert.True(Game.Start(scene));
        Do(commands);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Game.Do(command);
        }
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static bool Pressable(string name)
    {
        return Find(name).GetComponent<Button>().interactable;
    }

    // A race on level (from 1) with car, started at the start point and driven at kmh once the
    // countdown is over.
    protected static PlayerScript Race(int level, int car, int kmh)
    {
        Set("CurrentLevel", level - 1);
        Set("VehicleSelected", car);
        Play("GamePlay", level == 1 ? "tap StoryOk" : "", "tap MissionOk", "touch StartPoint", "wait 4.1", "drive " + kmh, "wait 3");
        return GameManager.instance.activePlayer.GetComponent<PlayerScript>();
    }
}
