// Stand-in for the Unity engine's player loop (UnityEngine): messages, frames, coroutines, time, input
// and the application. The host (the example or a test) registers the scenes, feeds the input and runs
// the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class PlayerLoop
{
    /// <summary>Every frame lasts one fixed step of game time.</summary>
    public const float Step = 0.02f;
    internal static double now;
    internal static readonly List<Object> destroyQueue = new List<Object>();
    internal static readonly List<Action> afterLoad = new List<Action>();
    static readonly List<Routine> routines = new();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    static int frame;

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public int frame;
    }

    /// <summary>Calls the method of that name, public or private, if the object's class has one.</summary>
    internal static void Send(object target, string message, object argument = null)
    {
        var type = target.GetType();
        if (!methods.TryGetValue((type, message), out var method))
            for (var t = type; method == null && t != null; t = t.BaseType)
                method = methods[(type, message)] = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message);
        method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
    }

    static List<MonoBehaviour> Behaviours() =>
        SceneManager.active?.objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList() ?? new List<MonoBehaviour>();

    /// <summary>
    /// Brings the active scene's behaviours up to date: Awake once when the object is first active,
    /// OnEnable and OnDisable as they start and stop running. In edit mode only [ExecuteInEditMode]
    /// behaviours run. Nothing runs while a scene loads.
    /// </summary>
    internal static void Refresh()
    {
        if (SceneManager.loading != null) return;
        foreach (var b in Behaviours().Where(b => Application.isPlaying || b.GetType().IsDefined(typeof(ExecuteInEditMode), true)))
        {
            if (!b.awake && b.gameObject.activeInHierarchy)
            {
                b.awake = true;
                Send(b, "Awake");
            }
            bool live = b.enabled && b.gameObject.activeInHierarchy;
            if (live != b.live) Send(b, (b.live = live) ? "OnEnable" : "OnDisable");
        }
    }

    /// <summary>Sends the message to the running behaviours, after Start where it has not run yet.</summary>
    static void Broadcast(string message)
    {
        foreach (var b in Behaviours().Where(b => b.live))
        {
            if (!b.started)
            {
                b.started = true;
                Send(b, "Start");
            }
            if (message != null && b.live) Send(b, message);
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
    {
        if (body.MoveNext()) routines.Add(new Routine { owner = owner, body = body, frame = frame });
    }

    /// <summary>Steps the coroutines that wait for this point of the frame; one stops with its object.</summary>
    static void Resume(bool endOfFrame)
    {
        routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        foreach (var r in routines.ToList())
        {
            bool ready = r.body.Current is WaitForEndOfFrame ? endOfFrame
                : !endOfFrame && r.frame < frame && (!(r.body.Current is YieldInstruction timed) || timed.Done);
            r.frame = frame;
            if (ready && !r.body.MoveNext()) routines.Remove(r);
        }
    }

    public static void Frame()
    {
        frame++;
        now += Step;
        Input.NextFrame();
        Broadcast("FixedUpdate");
        Broadcast("Update");
        Resume(false);
        Broadcast("OnRenderObject");
        Resume(true);
        destroyQueue.ForEach(Kill);
        destroyQueue.Clear();
        if (SceneManager.pending != null) Load(SceneManager.pending);
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Step); i > 0 && !Application.quitRequested; i--) Frame();
    }

    static void Kill(Object o)
    {
        o.destroyed = true;
        if (!(o is GameObject g) || g.scene == null) return;
        foreach (var x in g.scene.objects)
            for (var t = x.transform; t != null; t = t.parent) x.destroyed |= t.gameObject.destroyed;
        Refresh();
        g.scene.objects.RemoveAll(x => x.destroyed);
    }

    static void Unload()
    {
        SceneManager.active?.objects.ForEach(g => g.destroyed = true);
        Refresh();
        SceneManager.active = null;
        SceneManager.pending = null;
    }

    /// <summary>
    /// Replaces the active scene by the registered one at once: its builder sets every field, then Awake
    /// and OnEnable run, then Start, then what was sent while it loaded, as physics comes after Start.
    /// </summary>
    public static void Load(string sceneName)
    {
        Unload();
        SceneManager.loading = new Scene { name = sceneName };
        SceneManager.scenesInBuild[sceneName]();
        (SceneManager.active, SceneManager.loading) = (SceneManager.loading, null);
        Refresh();
        Broadcast(null);
        var sent = afterLoad.ToList();
        afterLoad.Clear();
        sent.ForEach(send => send());
    }

    /// <summary>Ends the scene and all that is pending, and lets go of the input, for a new start.</summary>
    public static void Reset()
    {
        Unload();
        routines.Clear();
        destroyQueue.Clear();
        afterLoad.Clear();
        Input.axes.Clear();
        Input.NextFrame();
        Input.NextFrame();
        Application.isPlaying = true;
        Application.quitRequested = false;
    }
}

public static class Time
{
    public static float time => (float)PlayerLoop.now;
    public static float deltaTime => PlayerLoop.Step;
    public static float fixedDeltaTime => PlayerLoop.Step;
    public static float unscaledDeltaTime => PlayerLoop.Step;
}

public class YieldInstruction
{
    internal float until;
    internal bool Done => Time.time >= until - 1e-4f;
}

public class WaitForSeconds : YieldInstruction
{
    public WaitForSeconds(float seconds) { until = Time.time + seconds; }
}

/// <summary>Real time is the loop's own clock here, which nothing scales.</summary>
public class WaitForSecondsRealtime : WaitForSeconds
{
    public WaitForSecondsRealtime(float time) : base(time) { }
}

public class WaitForEndOfFrame : YieldInstruction { }

public enum KeyCode { Escape = 27, Space = 32, E = 101 }

/// <summary>The host holds the axes and presses buttons and keys, which read as down in the next frame only.</summary>
public static class Input
{
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static HashSet<object> pressed = new(), down = new();

    public static void Press(object buttonOrKey) => pressed.Add(buttonOrKey);
    internal static void NextFrame() => (down, pressed) = (pressed, new());
    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

public static class Application
{
    public static bool isPlaying = true;
    /// <summary>Set by Quit; the host's loop ends on it.</summary>
    public static bool quitRequested;

    public static void Quit() => quitRequested = true;
}
