// The start: does the host's part. Builds the scene, plays it paced to real time and reads the
// player's input as steps, one a line: SECONDS [AXIS=VALUE]... [BUTTON]...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

string maps = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "maps");
var scene = new ForestScene(maps);
var axes = new Dictionary<string, string> { ["Horizontal"] = "Horizontal", ["Vertical"] = "Vertical", ["MouseX"] = "Mouse X", ["MouseY"] = "Mouse Y" };
var buttons = new[] { "Jump", "Escape" };

string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var held = new Dictionary<string, float>();
    var pressed = new List<string>();
    float seconds = -1;
    bool parsed = words.Length > 0 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0;
    foreach (string word in words.Skip(1))
    {
        string[] pair = word.Split('=');
        if (pair.Length == 2 && axes.ContainsKey(pair[0]) && float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            held[axes[pair[0]]] = value;
        else if (buttons.Contains(word))
            pressed.Add(word);
        else
            parsed = false;
    }
    if (!parsed)
    {
        Console.WriteLine("Skipped, not a step: " + line);
        continue;
    }
    Host.ReleaseAll();
    foreach (var axis in held)
        Host.Hold(axis.Key, axis.Value);
    foreach (string button in pressed)
        Host.Press(button);
    Host.Run(seconds, paced: true);

    var placed = UnityEngine.Object.FindObjectsOfType<Appearing>().Where(a => a.transform.position.y > 0).ToArray();
    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:F1} s] level: {1} | player {2} | wolf {3} {4} | hut {5} | panels: {6} | placed {7}, shown {8}",
        Time.time, Global.level, scene.player.transform.position, scene.wolf.transform.position, scene.wolf.currentStrategy.GetType().Name,
        Global.hutPosition, string.Join(" ", scene.panels.Where(p => p.activeSelf).Select(p => p.name)), placed.Length, placed.Count(a => a.root.activeSelf)));
}
