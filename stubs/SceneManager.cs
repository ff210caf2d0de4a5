// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement): the host registers a
// builder for each scene, and the player loop loads it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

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
