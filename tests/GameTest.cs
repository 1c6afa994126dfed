using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the start does, and reads what it printed.</summary>
public abstract class GameTest
{
    protected static readonly string Ads = Path.Combine(AppContext.BaseDirectory, "ads");
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
    }

    /// <summary>A fresh launch as a new process would have it; setup changes the ad hub's fields first.</summary>
    protected static AdvertisementManager Launch(Action<AdvertisementManager> setup = null, string folder = "")
    {
        typeof(HomePage).GetField("entered", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        var ads = Player.Launch(folder);
        setup?.Invoke(ads);
        Player.Frames(2);
        return ads;
    }

    protected static void Run(params string[] commands) => Array.ForEach(commands, Player.Run);

    /// <summary>What was printed since the last call.</summary>
    protected string Take()
    {
        var printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    protected static GameObject Object(string name) => Engine.Objects.First(o => o.name == name);
    protected static string Text(string name) => Object(name).GetComponent<Text>().text;
    protected static Sprite Sprite(string name) => Object(name).GetComponent<Image>().sprite;

    /// <summary>Drops a copy of the cube or circle prefab just above a car's lane.</summary>
    protected static GameObject Drop(bool cube, float x)
    {
        var clones = Engine.Objects.Select(o => o.GetComponent<CloneWars>()).First(c => c != null);
        return UnityEngine.Object.Instantiate(cube ? clones.cube : clones.circle, new Vector3(x, -3.2f, 0), Quaternion.identity);
    }

    protected static void CarsIgnoreHits()
    {
        Object("car_1").GetComponent<BoxCollider2D>().enabled = false;
        Object("car_2").GetComponent<BoxCollider2D>().enabled = false;
    }
}
