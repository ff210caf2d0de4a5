// Stand-in for the Unity engine's player loop (UnityEngine, UnityEngine.SceneManagement): messages,
// frames, coroutines, time, input, scenes and the application. The host (the example or a test)
// registers the scenes, feeds the input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>Every frame lasts one fixed step of game time.</summary>
        public const float Step = 0.02f;
        internal static double now;
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Action> afterLoad = new List<Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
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
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message);
                methods[(type, message)] = method;
            }
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }

        static List<MonoBehaviour> Behaviours() =>
            SceneManager.active?.objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList() ?? new List<MonoBehaviour>();

        /// <summary>
        /// Brings every behaviour of the active scene up to date: Awake once when its object is first
        /// active, OnEnable and OnDisable as it starts and stops running. In edit mode only
        /// [ExecuteInEditMode] behaviours run. Nothing runs while a scene loads.
        /// </summary>
        internal static void Refresh()
        {
            if (SceneManager.loading != null) return;
            foreach (var b in Behaviours())
            {
                if (!Application.isPlaying && !b.GetType().IsDefined(typeof(ExecuteInEditMode), true)) continue;
                if (!b.awake && b.gameObject.activeInHierarchy)
                {
                    b.awake = true;
                    Send(b, "Awake");
                }
                bool live = b.enabled && b.gameObject.activeInHierarchy;
                if (live != b.live)
                {
                    b.live = live;
                    Send(b, live ? "OnEnable" : "OnDisable");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
                if (b.live) Send(b, message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body, frame = frame };
            if (body.MoveNext()) routines.Add(routine);
        }

        /// <summary>Steps the coroutines that wait for this point of the frame; one stops with its object.</summary>
        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                var wait = r.body.Current;
                bool ready = wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && r.frame < frame && (!(wait is YieldInstruction timed) || timed.Done);
                if (!ready) continue;
                r.frame = frame;
                if (!r.body.MoveNext()) routines.Remove(r);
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
            foreach (var o in destroyQueue.ToList()) Kill(o);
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
                for (var t = x.transform; t != null; t = t.parent)
                    if (t.gameObject.destroyed) x.destroyed = true;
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
        /// Replaces the active scene by the registered one at once: its builder sets every field,
        /// then Awake and OnEnable run, then the messages sent while it loaded.
        /// </summary>
        public static void Load(string sceneName)
        {
            Unload();
            SceneManager.loading = new Scene { name = sceneName };
            SceneManager.scenesInBuild[sceneName]();
            SceneManager.active = SceneManager.loading;
            SceneManager.loading = null;
            Refresh();
            var sent = afterLoad.ToList();
            afterLoad.Clear();
            sent.ForEach(send => send());
        }

        /// <summary>Ends the scene and everything that is pending, and lets go of the input, for a new start.</summary>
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
        static HashSet<object> pressed = new HashSet<object>(), down = new HashSet<object>();

        public static void Press(object buttonOrKey) => pressed.Add(buttonOrKey);

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<object>();
        }

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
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
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public string name { get; internal set; }
        internal readonly List<GameObject> objects = new List<GameObject>();
    }

    public static class SceneManager
    {
        /// <summary>The host's scene builders by name, as the build settings list the scenes.</summary>
        public static readonly Dictionary<string, Action> scenesInBuild = new Dictionary<string, Action>();
        internal static Scene active, loading;
        internal static string pending;

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the end of the frame; a name that the build lacks loads nothing.</summary>
        public static void LoadScene(string sceneName)
        {
            if (scenesInBuild.ContainsKey(sceneName)) pending = sceneName;
            else Console.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
        }
    }
}
