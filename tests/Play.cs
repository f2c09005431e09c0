using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the start's scenes with its own prefs file, offline unless it answers itself.</summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter printed = new StringWriter();

    protected Play()
    {
        Engine.DataFolder = Directory.CreateTempSubdirectory("player").FullName;
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        Console.SetOut(printed);
        Scenes.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Engine.DataFolder, true);
    }

    protected static void Prefs(params (string key, int value)[] prefs)
    {
        PlayerPrefs.SetInt("isGameRunningForTheFirstTime", 1); // a returning player: the menu seeds nothing
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
    }

    protected static void Tap(string name) => Assert.True(Engine.Tap(name), "no " + name + " to tap");

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static string SpriteOf(string name) => (Find(name).GetComponent<Image>()?.sprite ?? Find(name).GetComponent<SpriteRenderer>().sprite)?.name;
    protected static bool Shown(string name) => Find(name) != null;

    /// <summary>From the menu, as a player starts a run: Play Games is signed in.</summary>
    protected static void StartRun(params (string key, int value)[] prefs)
    {
        Prefs(("NoOfPlaysFromStarting", 11), ("Sound", 1));
        Prefs(prefs);
        Engine.Boot("STB");
        Tap("Play");
    }

    protected static PlayerScript Player => GameObject.FindGameObjectWithTag("Ball").GetComponent<PlayerScript>();
    protected static GameObject Ball => Player.getSyncedBall();

    /// <summary>Takes a hazard from the game's own pool and puts it where the ball is.</summary>
    protected static void Hit()
    {
        var hazard = ObjectPooler.current.getPooledObject1();
        hazard.transform.position = Ball.transform.position;
        hazard.SetActive(true);
        Engine.Wait(0.05f);
    }

    /// <summary>Puts a copy of the game's collectable prefab where the ball is.</summary>
    protected static void Pickup()
    {
        var prefab = Find("GameManager").GetComponent<WeaponGeneration>().CollectableObject;
        UnityEngine.Object.Instantiate(prefab, Ball.transform.position, Quaternion.identity);
        Engine.Wait(0.05f);
    }

    protected static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
    protected static string Screen => Program.Screen();
}
