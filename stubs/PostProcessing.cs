// Stand-in for Unity's Post Processing Stack package (UnityEngine.Rendering.PostProcessing). Settings,
// profiles and volumes hold their values; at the end of each frame an active volume renders each effect
// of its profile through the renderer that the effect's [PostProcess] attribute names. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Rendering.PostProcessing;

public enum PostProcessEvent { BeforeTransparent, BeforeStack, AfterStack }

[AttributeUsage(AttributeTargets.Class)]
public sealed class PostProcessAttribute : Attribute
{
    public readonly Type renderer;

    public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
    {
        this.renderer = renderer;
    }
}

public class IntParameter
{
    public int value;
    public bool overrideState;

    public void Override(int x)
    {
        overrideState = true;
        value = x;
    }

    public static implicit operator int(IntParameter prop) => prop.value;
}

public class PostProcessEffectSettings : ScriptableObject { }

public class PostProcessProfile : ScriptableObject
{
    public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

    public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
    {
        outSetting = settings.OfType<T>().FirstOrDefault();
        return outSetting != null;
    }
}

public abstract class PostProcessEffectRenderer
{
    internal abstract void SetSettings(PostProcessEffectSettings effect);
    public abstract void Render(PostProcessRenderContext context);
}

public abstract class PostProcessEffectRenderer<T> : PostProcessEffectRenderer where T : PostProcessEffectSettings
{
    public T settings { get; private set; }
    internal override void SetSettings(PostProcessEffectSettings effect) => settings = (T)effect;
}

public class PropertySheet
{
    public readonly MaterialPropertyBlock properties = new MaterialPropertyBlock();
}

/// <summary>One sheet a shader; there is no sheet without a shader.</summary>
public class PropertySheetFactory
{
    readonly Dictionary<string, PropertySheet> sheets = new Dictionary<string, PropertySheet>();

    public PropertySheet Get(Shader shader)
    {
        if (shader == null) throw new ArgumentNullException(nameof(shader), "A property sheet needs a shader.");
        if (!sheets.TryGetValue(shader.name, out var sheet)) sheets[shader.name] = sheet = new PropertySheet();
        return sheet;
    }
}

public class PostProcessRenderContext
{
    public PropertySheetFactory propertySheets = new PropertySheetFactory();
    public CommandBuffer command = new CommandBuffer();
    public RenderTargetIdentifier source, destination;
}

public static class RuntimeUtilities
{
    public static void BlitFullscreenTriangle(CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass)
    {
        cmd.drawnProperties = propertySheet.properties;
    }
}

public class PostProcessVolume : MonoBehaviour
{
    public PostProcessProfile profile;
    /// <summary>What the volume rendered last, for the host to read.</summary>
    public readonly PostProcessRenderContext context = new PostProcessRenderContext();
    readonly Dictionary<PostProcessEffectSettings, PostProcessEffectRenderer> renderers = new Dictionary<PostProcessEffectSettings, PostProcessEffectRenderer>();

    /// <summary>The player loop sends this at the end of the frame, when the stack renders.</summary>
    void OnRenderObject()
    {
        foreach (var effect in profile.settings)
        {
            if (!renderers.TryGetValue(effect, out var renderer))
            {
                renderers[effect] = renderer = (PostProcessEffectRenderer)Activator.CreateInstance(effect.GetType().GetCustomAttribute<PostProcessAttribute>().renderer);
                renderer.SetSettings(effect);
            }
            renderer.Render(context);
        }
    }
}
