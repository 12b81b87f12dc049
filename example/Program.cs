// The start: does the host's part for the game and no more. It loads scene 0 through the Unity stand-in, turns typed
// commands into mouse input and frames, and shows the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Objects that look has listed, in first-seen order, where an object's id is its index plus
    /// one. Entries are never removed, so an id stays the same across looks even after its object
    /// is gone.
    /// </summary>
    static readonly List<GameObject> seen = new List<GameObject>();

    public static void Main()
    {
        // Makes float parsing and printing use a dot for decimals whatever the machine's locale,
        // so "drag 3 1.5 2" reads the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The builder must be registered before LoadScene, which looks it up by index.
        Host.RegisterScene(0, GameScene.Build);
        SceneManager.LoadScene(0);
        Host.Frames(50);
        Console.WriteLine("Commands: look, click ID, drag ID X Y, hover ID, leave ID, wait S, quit");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
    }

    static void Run(string[] words)
    {
        var command = words.Length > 0 ? words[0] : "";
        if (command == "look" && words.Length == 1)
        {
            Look();
            return;
        }
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], out var seconds))
        {
            // The frame count is truncated, so "wait 0.01" at 0.02 seconds a frame gives 0 frames.
            Host.Frames((int)(seconds / Time.deltaTime));
            return;
        }
        float x = 0, y = 0;
        // && binds tighter than ||, so drag needs exactly four words with both numbers parsed, and
        // the other three commands need exactly two; x and y stay 0 for them.
        var mouse = (command == "click" || command == "hover" || command == "leave") && words.Length == 2
            || command == "drag" && words.Length == 4 && float.TryParse(words[2], out x) && float.TryParse(words[3], out y);
        if (!mouse)
        {
            Console.WriteLine($"unknown command: {string.Join(' ', words)}");
            return;
        }
        var target = Target(words[1]);
        if (target == null)
        {
            Console.WriteLine($"nothing on screen with id {words[1]}");
            return;
        }
        // Only the four mouse commands get here, so the default arm is leave.
        var taken = command switch
        {
            "click" => Host.Click(target),
            "drag" => Host.Drag(target, x, y),
            "hover" => Host.Hover(target),
            _ => Host.Leave(target),
        };
        if (!taken)
        {
            Console.WriteLine($"#{words[1]} does not take the mouse now");
        }
        Host.Frames(50);
    }

    static GameObject Target(string id)
    {
        // Ids are one-based. "0" or a non-number gives -1, which the range check turns into null,
        // as it does for an object no longer active in the scene.
        var index = int.TryParse(id, out var number) ? number - 1 : -1;
        return index >= 0 && index < seen.Count && Host.Objects().Contains(seen[index]) ? seen[index] : null;
    }

    // One line for each active object that shows something: id, path, position, text and colour.
    static void Look()
    {
        foreach (var gameObject in Host.Objects().ToList())
        {
            var text = gameObject.GetComponent<TextMeshPro>();
            var sprite = gameObject.GetComponent<SpriteRenderer>();
            // Objects with no text, sprite or collider get no line and no id.
            if (text == null && sprite == null && gameObject.GetComponent<Collider2D>() == null)
            {
                continue;
            }
            if (!seen.Contains(gameObject))
            {
                seen.Add(gameObject);
            }
            var path = gameObject.name;
            for (var parent = gameObject.transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.gameObject.name + "/" + path;
            }
            var position = gameObject.transform.position;
            // An object with only a collider shows as white.
            var color = text != null ? text.color : sprite != null ? sprite.color : new Color(1, 1, 1, 1);
            var shown = text != null ? $" \"{text.text}\"" : "";
            Console.WriteLine($"#{seen.IndexOf(gameObject) + 1} {path} ({Show(position.x)}, {Show(position.y)}){shown} rgba({Show(color.r)}, {Show(color.g)}, {Show(color.b)}, {Show(color.a)})");
        }
    }

    static string Show(float value)
    {
        // Adding 0f turns a negative zero into zero, so -0.001 rounds to -0 and still prints as
        // "0"; "0.##" drops trailing zeros, so 1.50 prints "1.5".
        return (MathF.Round(value, 2) + 0f).ToString("0.##");
    }
}
