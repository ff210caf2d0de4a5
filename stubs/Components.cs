// Stand-in for the Unity engine's physics, drawing, animation, event and attribute types (UnityEngine,
// UnityEngine.Events, UnityEngine.Rendering, UnityEngine.U2D, UnityEngine.Experimental.U2D). Nothing is
// simulated, drawn or animated: the components hold their values, and the host reports contacts with
// SendMessage("OnTriggerEnter2D" or "OnTriggerExit2D", collider) and ends animator states itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }
    public class PolygonCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour { public Sprite sprite; }

    public class SpriteMask : Behaviour { public float alphaCutoff; }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;
    }

    /// <summary>Keeps its parameters for the host to read; a trigger stays set.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void SetInt(string name, int value) => ints[name] = value;
        public int GetInt(string name) => ints.TryGetValue(name, out var value) ? value : 0;
    }

    public class Shader : Object
    {
        /// <summary>The shaders of a build are the .shader files beside the program, each named in its first line; read once, as a build's shaders stay as they are.</summary>
        static readonly string[] firstLines = Directory.EnumerateFiles(AppContext.BaseDirectory, "*.shader", SearchOption.AllDirectories)
            .Select(file => File.ReadLines(file).FirstOrDefault() ?? "").ToArray();

        public static Shader Find(string name) => firstLines.Any(line => line.Contains($"\"{name}\"")) ? new Shader { name = name } : null;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName; }

    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public sealed class HideInInspectorAttribute : Attribute { }

    /// <summary>Its behaviours also run when the host loads a scene in edit mode.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Records the properties of the last full-screen draw, for the host to read.</summary>
    public class CommandBuffer { public MaterialPropertyBlock drawnProperties; }

    public struct RenderTargetIdentifier { }
}

namespace UnityEngine.U2D
{
    public class SpriteShape : ScriptableObject { }

    public class SpriteShapeController : Behaviour { public SpriteShape spriteShape; }
}

namespace UnityEngine.Experimental.U2D
{
    public class SpriteShapeRenderer : Component { }
}
