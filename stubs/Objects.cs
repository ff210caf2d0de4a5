// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects, components,
// behaviours, assets and transforms, in plain C# with no native engine behind them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public enum HideFlags { None = 0, DontUnloadUnusedAsset = 32 }

public class Object
{
    public string name;
    public HideFlags hideFlags;
    internal bool destroyed;

    static bool Dead(Object o) => o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);
    public override bool Equals(object other) => base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>Destroyed at the end of the frame.</summary>
    public static void Destroy(Object obj) => PlayerLoop.destroyQueue.Add(obj);

    internal virtual Object Copy() => (Object)MemberwiseClone();

    public static T Instantiate<T>(T original) where T : Object => (T)original.Copy();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        var copy = (GameObject)original.Copy();
        copy.transform.parent = parent;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.Join(SceneManager.active);
        PlayerLoop.Refresh();
        return copy;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object =>
        (SceneManager.active?.objects ?? new List<GameObject>()).Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<T>().ToArray();
}

public sealed class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform { get; private set; }
    internal List<Component> components = new List<Component>();
    internal Scene scene;
    bool activeSelfValue = true;

    /// <summary>Joins the scene being loaded, else the active one; made with no scene, it is a prefab.</summary>
    public GameObject(string name = "GameObject")
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Join(SceneManager.loading ?? SceneManager.active);
    }

    internal void Join(Scene joined)
    {
        scene = joined;
        joined?.objects.Add(this);
    }

    public bool activeSelf => activeSelfValue;
    public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelfValue = value;
        PlayerLoop.Refresh();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        PlayerLoop.Refresh();
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public bool CompareTag(string tag) => this.tag == tag;

    /// <summary>Calls the method of that name on every component; sent while a scene loads, it waits for the load to end.</summary>
    public void SendMessage(string methodName, object value)
    {
        if (SceneManager.loading != null)
            PlayerLoop.afterLoad.Add(() => SendMessage(methodName, value));
        else
            foreach (var component in components.ToList()) PlayerLoop.Send(component, methodName, value);
    }

    internal override Object Copy()
    {
        var copy = (GameObject)base.Copy();
        copy.components = components.Select(c => (Component)c.Copy()).ToList();
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform = copy.GetComponent<Transform>();
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

public class Behaviour : Component
{
    bool enabledValue = true;

    public bool enabled
    {
        get => enabledValue;
        set { enabledValue = value; PlayerLoop.Refresh(); }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awake, live, started;

    public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

    internal override Object Copy()
    {
        var copy = (MonoBehaviour)base.Copy();
        copy.awake = copy.live = copy.started = false;
        return copy;
    }
}

/// <summary>An asset: it belongs to no scene, so it outlives them.</summary>
public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new()
    {
        var asset = new T();
        PlayerLoop.Send(asset, "OnEnable");
        return asset;
    }

    /// <summary>Instantiating an asset is how it loads here: a copy with its fields set, then OnEnable.</summary>
    internal override Object Copy()
    {
        var copy = base.Copy();
        PlayerLoop.Send(copy, "OnEnable");
        return copy;
    }
}

/// <summary>Only the position goes through the parent: nothing here turns or scales a parent's children.</summary>
public class Transform : Component
{
    Transform parentValue;
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion rotation = Quaternion.identity;

    /// <summary>Keeps the world position, as SetParent does by default.</summary>
    public Transform parent
    {
        get => parentValue;
        set
        {
            var keep = position;
            parentValue = value;
            position = keep;
            PlayerLoop.Refresh();
        }
    }

    public Vector3 position
    {
        get => parentValue == null ? localPosition : parentValue.position + localPosition;
        set => localPosition = parentValue == null ? value : value - parentValue.position;
    }

    public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
}
