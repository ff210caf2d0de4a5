/*
 * Tests the event asset's listener calls, the boolean variable's reset when it loads and the float
 * reference's choice between its constant and its variable. The event test loads a scene built on
 * the spot through the player loop; the other tests only build assets. The assembly attribute
 * turns off parallel runs, because the player loop, scene manager, input and application flags are
 * static and shared by every test.
 */
using System;
using TALVADOR;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EventsAndVariablesTests
{
    /// <summary>
    /// Configures a fresh asset, then returns its Instantiate copy instead of the asset itself; the
    /// tests treat that copy as the asset after loading, so the boolean test expects resetOnStart
    /// to have cleared the copy's value.
    /// </summary>
    static T Loaded<T>(Action<T> set) where T : ScriptableObject, new()
    {
        var asset = ScriptableObject.CreateInstance<T>();
        set(asset);
        return UnityEngine.Object.Instantiate(asset);
    }

    [Fact]
    public void RaisingAnEventAnswersEachEnabledListenerOnce()
    {
        var gameEvent = ScriptableObject.CreateInstance<GameEvent>();
        int first = 0, second = 0;
        GameEventListener disabled = null, twice = null;
        GameObject deactivated = null;
        // The builder runs inside PlayerLoop.Load and fills the outer variables, so the test can
        // reach the listeners after the scene has loaded.
        SceneManager.scenesInBuild["Events"] = () =>
        {
            GameEventListener Listener(Action response)
            {
                var listener = new GameObject().AddComponent<GameEventListener>();
                listener.Event = gameEvent;
                listener.Response = new UnityEvent();
                listener.Response.AddListener(() => response());
                return listener;
            }
            twice = Listener(() => first++);
            Listener(() => second++);
            disabled = Listener(() => throw new Exception("a disabled listener answered"));
            deactivated = Listener(() => throw new Exception("a deactivated listener answered")).gameObject;
        };
        // Reset clears what earlier tests left. Load then runs Awake, OnEnable and Start, so all
        // four listeners are live before one is disabled and another deactivated.
        PlayerLoop.Reset();
        PlayerLoop.Load("Events");
        disabled.enabled = false;
        deactivated.SetActive(false);
        // Registers a listener that is already live a second time; the expected count of one for
        // first means a repeated registration answers only once.
        gameEvent.RegisterListener(twice);

        gameEvent.Raise();

        Assert.Equal((1, 1), (first, second));
    }

    [Fact]
    public void ABooleanVariableResetsWhenItLoadsOnlyWithResetOnStart()
    {
        Assert.False(Loaded<BooleanVariable>(v => { v.resetOnStart = true; v.Value = true; }).Value);
        Assert.True(Loaded<BooleanVariable>(v => v.Value = true).Value);
        var toggled = Loaded<BooleanVariable>(v => { });
        toggled.Toggle();
        Assert.True(toggled.Value);
    }

    [Fact]
    public void AFloatReferenceReadsItsConstantUnlessToldToUseItsVariable()
    {
        var reference = new FloatReference(2) { Variable = Loaded<FloatVariable>(v => v.Value = 7) };
        Assert.Equal(2f, reference);
        reference.UseConstant = false;
        Assert.Equal(7f, reference);
    }
}
