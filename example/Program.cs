// The start: plays the engine's part for the game. It loads the scene "Main", runs its frames and turns typed
// commands into touches and clicks, then prints the screen. Commands: a button's name (clicks it when on show),
// name TEXT (types into the name field), drag PIXELS (a finger left when negative, or right), wait N (frames), quit.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Engine.scenes["Main"] = Scene.Build;
Engine.LoadScene("Main");
Scene.Run(1);
Show();
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    var words = line.Trim().Split(' ', 2);
    var arg = words.Length > 1 ? words[1] : "";
    if (words[0] == "wait") Scene.Run(int.Parse(arg));
    else if (words[0] == "drag") Scene.Drag(float.Parse(arg));
    else if (words[0] == "name") GameManager.Instance.leaderboard.inpName.text = arg;
    else if (!Scene.Click(words[0])) Console.WriteLine("No button " + words[0] + " on show");
    Show();
}

static void Show()
{
    var manager = GameManager.Instance;
    foreach (Transform panel in Scene.canvas)
        if (panel.gameObject.activeSelf) Console.WriteLine(string.Join(" ", Describe(panel)));
    if (manager.IsStart && manager.player)
    {
        var head = manager.player.transform.position;
        Console.WriteLine($"Run: x={head.x:0.00} z={head.z:0.0} length={manager.bodyContain.childCount} score={manager.score} coins={manager.coin}");
        var ahead = new[] { manager.boxContain, manager.itemContain, manager.wallContain }.SelectMany(c => c.Cast<Transform>())
            .Where(o => o.gameObject.activeSelf && o.position.z > head.z - 1 && o.position.z < head.z + 10).OrderBy(o => o.position.z)
            .Select(o => (o.GetComponent<BoxHandler>() is BoxHandler box ? "box #" + box.value : o.GetComponent<ItemHandler>() is ItemHandler ball ? "ball #" + ball.value : "wall")
                + $" x={o.position.x:0.0} z={o.position.z:0.0}");
        Console.WriteLine("Ahead: " + string.Join(", ", ahead));
    }
    Console.WriteLine("Camera: " + Camera.main.name + ", sound: " + SoundManager.Instance.GetComponent<AudioSource>().lastPlayed?.name);
}

// A panel and what shows in it: texts as name=text, buttons in brackets, positions when moved.
static IEnumerable<string> Describe(Transform t)
{
    if (!t.gameObject.activeSelf) return new string[0];
    var at = t.localPosition.x != 0 || t.localPosition.y != 0 ? "@" + t.localPosition.x + "," + t.localPosition.y : "";
    if (Math.Abs(t.localPosition.y) >= 5000) return new[] { t.name + at + " (off screen)" };
    var value = t.GetComponent<Text>()?.text ?? t.GetComponent<InputField>()?.text ?? t.GetComponent<Image>()?.sprite?.name;
    var self = t.GetComponent<Button>() != null ? "[" + t.name + at + "]" : value != null ? t.name + "=" + value : t.childCount > 0 ? t.name + at + ":" : "";
    return new[] { self }.Concat(t.Cast<Transform>().SelectMany(Describe)).Where(s => s != "");
}
