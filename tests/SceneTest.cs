using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Global is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scene on the stand-in's unpaced frame loop.</summary>
public abstract class SceneTest
{
    protected readonly ForestScene scene;

    protected SceneTest()
    {
        Global.level = "Start";
        Global.hutPosition = Global.wolfPosition = default;
        Global.playerRotation = 0;
        scene = new ForestScene(Path.Combine(AppContext.BaseDirectory, "maps"));
    }

    protected static void Play(float seconds) => Host.Run(seconds, paced: false);

    protected static void Hold(string axis, float value, float seconds)
    {
        Host.Hold(axis, value);
        Play(seconds);
        Host.ReleaseAll();
    }

    protected static void Press(string button, float seconds)
    {
        Host.Press(button);
        Play(seconds);
    }

    /// <summary>Plays frame by frame until done, for at most the given seconds.</summary>
    protected static bool PlayUntil(Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
            Play(Time.deltaTime);
        return done();
    }

    /// <summary>The wolf ignores being seen within 5 s of real time since it started or last left view.</summary>
    protected static void WaitOutWolfDebounce() => System.Threading.Thread.Sleep(5200);

    protected static Appearing[] Placed(AppearingArea area) => area.GetComponentsInChildren<Appearing>();

    protected static int Shown(AppearingArea area) => Placed(area).Count(a => a.root.activeSelf);

    /// <summary>Where each placed object stands, to the nearest unit on x and z.</summary>
    protected static string[] Cells(AppearingArea area) =>
        Placed(area).Select(a => Cell(Mathf.Floor(a.transform.position.x + 0.5f), Mathf.Floor(a.transform.position.z + 0.5f))).OrderBy(c => c).ToArray();

    /// <summary>The place of map pixel (x, y) of a map of the given size, 5 units a pixel around the start.</summary>
    protected static string MapCell(int x, int y, int size) => Cell(2500 + (x - size / 2) * 5, 2500 + (y - size / 2) * 5);

    static string Cell(float x, float z) => x + "," + z;

    protected static float Flat(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, 0, a.z - b.z).magnitude;
}
