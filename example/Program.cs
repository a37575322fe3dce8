// The start: does what Unity would. It registers the scenes, loads the first, runs the player loop and reads
// commands: tap NAME, hold NAME, wait SECONDS, show, quit (from the arguments first, then from the input). NAME#k is
// the k-th active object of that name. A tap on a name no active object has presses the OnGUI button with that label,
// or else the key of that name. The environment variable SLOTS_FIRST_SCENE names the scene to load first instead of
// scene 0 (e.g. Tools).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        PlayerLoop.LoadScene(Math.Max(0, PlayerLoop.SceneIndex(Environment.GetEnvironmentVariable("SLOTS_FIRST_SCENE"))));
        PlayerLoop.Frame();
        foreach (string command in args.Concat(Lines()))
        {
            string answer = Run(command.Trim());
            if (answer == null) break;
            Console.WriteLine(answer);
            if (Application.quitRequested) break;
        }
        return 0;
    }

    static IEnumerable<string> Lines()
    {
        string line;
        while ((line = Console.ReadLine()) != null) yield return line;
    }

    /// <summary>Runs one command and gives its answer; null ends the run.</summary>
    public static string Run(string command)
    {
        string[] parts = command.Split(new[] { ' ' }, 2);
        string verb = parts[0].ToLowerInvariant(), arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (verb)
        {
            case "": return "";
            case "quit": return null;
            case "show": return Show();
            case "wait":
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds)) return "wait needs seconds";
                PlayerLoop.Run(seconds);
                return "waited " + arg + " s";
            case "tap":
            case "hold":
                GameObject target = Find(arg);
                if (target == null) return verb == "tap" ? TapButtonOrKey(arg) : "no active object " + arg;
                if (verb == "tap") Tap(target); else Hold(target);
                return verb + " " + arg;
            default:
                return "commands: tap NAME, hold NAME, wait SECONDS, show, quit";
        }
    }

    /// <summary>The active object with that name or path; NAME#k is the k-th active object of that name, from 1.</summary>
    static GameObject Find(string arg)
    {
        int hash = arg.LastIndexOf('#');
        if (hash < 0 || !int.TryParse(arg.Substring(hash + 1), out int k)) return GameObject.Find(arg);
        string name = arg.Substring(0, hash);
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ElementAtOrDefault(k - 1);
    }

    /// <summary>NGUI's click: press and release on the object, then OnClick, which runs its buttons' delegates. An
    /// object whose collider is turned off can't be touched.</summary>
    public static void Tap(GameObject target)
    {
        Input.Tap(target);
        PlayerLoop.Frame();
        Collider collider = target.GetComponent<Collider>();
        Collider2D collider2D = target.GetComponent<Collider2D>();
        if ((collider != null && !collider.enabled) || (collider2D != null && !collider2D.enabled))
        {
            PlayerLoop.Run(0.1f);
            return;
        }
        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        PlayerLoop.Run(0.1f);
    }

    /// <summary>A tap on no object: the immediate-mode (OnGUI) button with that label, else the key of that name.</summary>
    static string TapButtonOrKey(string label)
    {
        string key = Enum.GetNames(typeof(KeyCode)).FirstOrDefault(k => k.Equals(label, StringComparison.OrdinalIgnoreCase));
        if (!GUI.Press(label))
        {
            if (key == null) return "no active object " + label;
            Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key));
        }
        PlayerLoop.Run(0.1f);
        return "tap " + label;
    }

    /// <summary>A long press: held for a second and a half, then released without a click.</summary>
    public static void Hold(GameObject target)
    {
        Input.Press(target);
        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        PlayerLoop.Run(1.5f);
        Input.Release();
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        PlayerLoop.Run(0.1f);
    }

    /// <summary>The screen: the scene, the active labels with their text and the open dialogs.</summary>
    public static string Show()
    {
        var lines = new List<string> { "scene: " + Application.loadedLevelName };
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
            if (label.enabled && !string.IsNullOrEmpty(label.text)) lines.Add("  " + Path(label.transform) + ": " + label.text.Replace("\n", " / "));
        // The reel window: the symbol on each visible cell, row by row ("-" where a spinning reel shows none at rest).
        Vector3[] cells = ReelSpinningManager.visibleSymbolsPosition;
        SymbolScript[] symbols = UnityEngine.Object.FindObjectsOfType<SymbolScript>();
        int rows = Model.Machine.SlotMachineBase.rowCount;
        if (cells != null && symbols.Length > 0 && rows > 0)
            for (int row = 0; row < rows; row++)
                lines.Add("  reels: " + string.Join(" ", Enumerable.Range(0, cells.Length / rows).Select(column =>
                    (symbols.FirstOrDefault(s => (s.transform.position - cells[column * rows + row]).sqrMagnitude < 1e-4f)?.name.Replace("(Clone)", "") ?? "-").PadRight(8))));
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            string type = script.GetType().Name;
            if (type.IndexOf("Dialog", StringComparison.OrdinalIgnoreCase) >= 0 || type.IndexOf("PopUp", StringComparison.OrdinalIgnoreCase) >= 0)
                lines.Add("  [dialog] " + Path(script.transform) + " (" + type + ")");
        }
        return string.Join("\n", lines);
    }

    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
}
