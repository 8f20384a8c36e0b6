// The host's part of the game: registers the scenes, reads typed input from standard input and
// runs the frames through the engine stand-in in stubs/.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
    public static void Main(string[] args)
    {
        // The first argument, if any, names the start scene; Engine.quit is checked before each
        // read, so once a script calls Application.Quit no further line is read.
        Start(args.Length > 0 ? args[0] : "Splash", Console.Out);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Do(line);
    }

    public static void Start(string scene, TextWriter output)
    {
        // Reset empties the scene list and all objects before Register fills it again, so a second
        // Start does not list each scene twice; Out is set before Load so the scene's printing
        // goes to the given writer.
        Engine.Reset();
        Engine.Out = output;
        Scenes.Register();
        Engine.Load(scene);
    }

    public static void Do(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is null for a single word; otherwise it is everything after the first word with
        // inner spaces kept, so "show Main Camera" looks up the object named "Main Camera".
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : null;
        // A case whose when-guard fails drops out of the switch to the unknown-command reply, so
        // "down 1" or "frames x" are reported rather than ignored.
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "mouse" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                                                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y):
                Input.mousePosition = new Vector3(x, y, 0);
                return;
            case "down" when rest == null:
                Input.held.Add("mouse0");
                return;
            case "up" when rest == null:
                Input.held.Remove("mouse0");
                return;
            case "key" when rest != null:
                Input.held.Add(rest);
                return;
            case "unkey" when rest != null:
                Input.held.Remove(rest);
                return;
            case "frames" when words.Length == 2 && int.TryParse(words[1], out var n):
                // A zero or negative count runs no frames; "quit" is printed whenever the flag is
                // set after the loop, even if it was set before.
                for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
                if (Engine.quit) Engine.Out.WriteLine("quit");
                return;
            case "show" when rest != null:
                Show(rest);
                return;
        }
        Engine.Out.WriteLine("unknown command: " + line);
    }

    static void Show(string name)
    {
        var go = GameObject.Find(name);
        if (go == null)
        {
            Engine.Out.WriteLine("no object " + name);
            return;
        }
        Engine.Out.WriteLine(name + " " + go.transform.position);
        foreach (var c in go.GetComponents(typeof(Component)).Where(c => !(c is Transform)))
            Engine.Out.WriteLine(string.Join(" ", new[] { c.GetType().Name }.Concat(
                c.GetType().GetFields().Select(f => f.Name + "=" + Text(f.GetValue(c))))));
    }

    static string Text(object value) => value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
}
