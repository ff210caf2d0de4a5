// The example does the engine's part for the game's scripts: it loads the scenes of Scenes.cs, runs the
// frames, and takes the keyboard, physics contacts and buttons as commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

/// <summary>
/// Reads commands one line at a time from standard input, hands each to Execute, and calls Print
/// after each accepted one. Main sets the culture and boots the first scene before the loop.
/// </summary>
public static class Example
{
    const string Usage = "commands: hold|release left|right, press jump|hammer|action|e|space|escape, wait SECONDS, enter|exit A B, at A X Y, click BUTTON, quit";

    /// <summary>What a press sends, as an input map would have it: buttons by name, keys by code.</summary>
    static readonly Dictionary<string, object[]> presses = new Dictionary<string, object[]>
    {
        ["jump"] = new object[] { "Jump" },
        ["hammer"] = new object[] { "HammerHit" },
        ["action"] = new object[] { "Action" },
        ["e"] = new object[] { KeyCode.E, "Action" },
        ["space"] = new object[] { KeyCode.Space, "Jump" },
        ["escape"] = new object[] { KeyCode.Escape },
    };

    public static void Main(string[] args)
    {
        // With the invariant culture, every float that Print interpolates, and each vector's
        // ToString, uses a dot as the decimal separator whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // With "--edit" anywhere in the arguments, Main builds Level1 with Application.isPlaying
        // false and calls PlayerLoop.Frame once. It then prints the level's transforms and returns
        // without reading input.
        if (args.Contains("--edit"))
        {
            Scenes.Boot("Level1", editMode: true);
            PlayerLoop.Frame();
            // As built, background sits at world (3, 2) under level at (1, 1), so its local
            // position starts as (2, 1). The line shows what that frame left of it.
            var background = Scenes.objects["background"].transform;
            Console.WriteLine($"edit mode: background scale {background.localScale}, local position {background.localPosition}; manager at {Scenes.objects["level"].transform.position}");
            return;
        }
        Scenes.Boot("Cinematics");
        Print();
        // The quit request is checked before each read, so the loop stops right after the command
        // that set it. It also stops at end of input, or at a line that trims to "quit"; that line
        // never reaches Execute.
        for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            if (Execute(line)) Print();
            else Console.WriteLine(Usage);
        }
        // Nothing is printed when input ends or "quit" is typed, only when the game itself asked
        // to quit.
        if (Application.quitRequested) Console.WriteLine("quit");
    }

    /// <summary>Carries out one command; false, changing nothing, for a line that is not one.</summary>
    public static bool Execute(string line)
    {
        // Removing empty entries lets words be separated by several spaces, but a tab does not
        // separate words.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var o = Scenes.objects;
        // Named(2) holds for "enter player hintzone": three words in all, and both names are keys
        // of the scene built last.
        bool Named(int count) => w.Length == count + 1 && w.Skip(1).All(o.ContainsKey);
        // ElementAtOrDefault gives null past the end and TryParse fails on null, so a missing
        // number rejects the line.
        bool Number(int at, out float value) => float.TryParse(w.ElementAtOrDefault(at), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        // Only a two-word line ending in left or right gets -1 or 1. Anything else gives 0, which
        // fails the hold and release guards and falls to default.
        float side = w.Length == 2 ? (w[1] == "left" ? -1 : w[1] == "right" ? 1 : 0) : 0;
        switch (w.FirstOrDefault())
        {
            case "hold" when side != 0:
                Input.axes["Horizontal"] = side;
                break;
            case "release" when side != 0:
                // Release only zeroes the axis if it still points that way. After hold left, hold
                // right, release left, right stays held.
                if (Input.GetAxisRaw("Horizontal") == side) Input.axes["Horizontal"] = 0;
                break;
            case "press" when w.Length == 2 && presses.ContainsKey(w[1]):
                // Every entry of the press is sent: "e" presses KeyCode.E and the "Action" button.
                // One PlayerLoop.Frame follows, while hold and release run no frame.
                foreach (var press in presses[w[1]]) Input.Press(press);
                PlayerLoop.Frame();
                break;
            case "wait" when w.Length == 2 && Number(1, out var seconds):
                PlayerLoop.Run(seconds);
                break;
            case "enter" or "exit" when Named(2):
                // A is the one that touches. Every component of B gets A's collider, or null if A
                // has none, so "enter player hintzone" reaches hintzone's GameEvent2DTrigger.
                o[w[2]].SendMessage(w[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", o[w[1]].GetComponent<Collider2D>());
                break;
            case "at" when w.Length == 4 && o.ContainsKey(w[1]) && Number(2, out var x) && Number(3, out var y):
                o[w[1]].transform.position = new Vector3(x, y, o[w[1]].transform.position.z);
                break;
            case "click" when w.Length == 2 && Scenes.buttons.ContainsKey(w[1]):
                Scenes.buttons[w[1]].Invoke();
                break;
            default:
                // Each case checks all of its words in its guard before acting, so a rejected line
                // leaves everything as it was.
                return false;
        }
        return true;
    }

    /// <summary>What the jobs change, a few lines.</summary>
    public static void Print()
    {
        var o = Scenes.objects;
        Console.WriteLine($"[{SceneManager.GetActiveScene().name} {Time.time:0.00}s] input {(Scenes.isInputBlocked.Value ? "blocked" : "free")}, fade {o["fade"].GetComponent<SpriteMask>().alphaCutoff:0.00}");
        if (o.TryGetValue("player", out var p))
        {
            // Bool parameters ignore the 0.## format and print as True or False; float parameters
            // round to two places.
            var parameters = string.Join(" ", p.GetComponent<Animator>().parameters.Select(kv => $"{kv.Key}={kv.Value:0.##}"));
            // Facing is read from the sign of localScale.x. The player is built with -1, so it
            // starts out reported as left.
            Console.WriteLine($"  player at {p.transform.position}, velocity {p.GetComponent<Rigidbody2D>().velocity}, facing {(p.transform.localScale.x > 0 ? "right" : "left")}, animator [{parameters}]");
        }
        if (o.TryGetValue("level", out var level))
        {
            string Shape(string name) => o[name].GetComponent<SpriteShapeController>().spriteShape?.name;
            var rendered = o["volume"].GetComponent<PostProcessVolume>().context.command.drawnProperties;
            // _isInside prints empty while nothing has been drawn, and GetInt gives 0 for a
            // property never set. A shape name prints empty while no shape is set.
            Console.WriteLine($"  tower {(level.GetComponent<TowerLevelManager>().isOutside ? "outside" : "inside")}: _isInside {rendered?.GetInt("_isInside")}, wall {o["wall"].GetComponent<SpriteRenderer>().sprite?.name}, "
                + $"hole {Shape("hole")}, platform {Shape("platform")} with its collider {(o["platform"].GetComponent<PolygonCollider2D>().enabled ? "on" : "off")}");
        }
        if (o.TryGetValue("shape", out var shape))
            Console.WriteLine($"  shape at {shape.transform.position}, turned {2 * Math.Atan2(shape.transform.rotation.z, shape.transform.rotation.w) * 180 / Math.PI:0}°");
        var clouds = UnityEngine.Object.FindObjectsOfType<Cloud>();
        if (clouds.Any()) Console.WriteLine($"  {clouds.Length} clouds, the first at {string.Join(" ", clouds.Take(3).Select(c => c.transform.position))}");
        // The player's animator is left out, since its values are printed above; these lines list
        // parameter names only.
        var animators = UnityEngine.Object.FindObjectsOfType<Animator>().Where(a => a.gameObject != p && a.parameters.Count > 0);
        // The g check skips destroyed objects, which stay in the dictionary. activeSelf ignores
        // whether a parent is active.
        var shown = o.Values.Where(g => g && g.activeSelf && (g.name.EndsWith("tooltip") || g.name == "hint"));
        if (animators.Any()) Console.WriteLine($"  set: {string.Join(", ", animators.Select(a => $"{a.gameObject.name} {string.Join(" ", a.parameters.Keys)}"))}");
        if (shown.Any()) Console.WriteLine($"  shown: {string.Join(", ", shown.Select(g => g.name))}");
    }
}
