// The example's assets and scenes, built in code as the asset and scene files would hold them. Scripts
// answer each other only through GameEvents and GameEventListeners, as the scenes wire them.
using System;
using System.Collections.Generic;
using TALVADOR;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.U2D;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static BooleanVariable isInputBlocked;
    public static FloatVariable walkSpeed, jumpStrength, walkDamping, fadeInDuration, fadeOutDuration;
    public static IntVariable levelWidth;
    public static GameEvent Action, HammerHit, FadeIn, FadeOut, Door;
    /// <summary>The active scene's objects by name, and its buttons.</summary>
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public static readonly Dictionary<string, UnityEvent> buttons = new Dictionary<string, UnityEvent>();

    /// <summary>Makes the assets, registers the scenes and loads the first one, in play or edit mode.</summary>
    public static void Boot(string firstScene, bool editMode = false)
    {
        PlayerLoop.Reset();
        Application.isPlaying = !editMode;
        isInputBlocked = Asset<BooleanVariable>(v => v.resetOnStart = true);
        walkSpeed = Float(0.5f);
        jumpStrength = Float(8);
        walkDamping = Float(0.9f);
        fadeInDuration = Float(0.5f);
        fadeOutDuration = Float(0.5f);
        levelWidth = Asset<IntVariable>(v => v.Value = 20);
        Action = Asset<GameEvent>();
        HammerHit = Asset<GameEvent>();
        FadeIn = Asset<GameEvent>();
        FadeOut = Asset<GameEvent>();
        Door = Asset<GameEvent>();
        Register("Cinematics", Cinematics);
        Register("RoadToLevel1", RoadToLevel1);
        Register("GameOver", GameOver);
        PlayerLoop.Load(firstScene);
    }

    /// <summary>An asset loads with its fields set.</summary>
    static T Asset<T>(Action<T> set = null) where T : ScriptableObject, new()
    {
        var asset = ScriptableObject.CreateInstance<T>();
        set?.Invoke(asset);
        return UnityEngine.Object.Instantiate(asset);
    }

    static FloatVariable Float(float value) => Asset<FloatVariable>(v => v.Value = value);

    static void Register(string name, System.Action build) => SceneManager.scenesInBuild[name] = () =>
    {
        objects.Clear();
        buttons.Clear();
        build();
    };

    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return objects[name] = go;
    }

    static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }

    static void Listen(GameObject go, GameEvent gameEvent, UnityAction response) => Add<GameEventListener>(go, l =>
    {
        l.Event = gameEvent;
        l.Response = new UnityEvent();
        l.Response.AddListener(response);
    });

    /// <summary>The fade that every scene has.</summary>
    static void Fade()
    {
        var go = Obj("fade");
        Add<SpriteMask>(go);
        var fade = Add<FadeInOut>(go);
        Listen(go, FadeIn, () => fade.FadeIn(fadeInDuration));
        Listen(go, FadeOut, () => fade.FadeOut(fadeOutDuration));
    }

    /// <summary>The player, facing left, standing on its ground.</summary>
    static void Player(float x)
    {
        var ground = Obj("ground", x, -1);
        Add<Collider2D>(ground);
        Add<SpriteShapeRenderer>(ground);
        var player = Obj("player", x);
        player.tag = "Player";
        player.transform.localScale = new Vector3(-1, 1, 1);
        Add<Rigidbody2D>(player);
        Add<SpriteRenderer>(player);
        Add<Collider2D>(player);
        Add<PlayerTeleport>(player);
        var groundCheck = Obj("groundcheck", x, -0.5f, player);
        Add<Collider2D>(groundCheck);
        var hammer = Obj("hammer", x - 0.5f, 0, player);
        hammer.tag = "Hammer";
        Add<Collider2D>(hammer);
        Add<Hammer>(hammer);
        Add<PlayerController>(player, c =>
        {
            c.hammerHitEvent = HammerHit;
            c.animator = Add<Animator>(player);
            c.walkSpeed = walkSpeed;
            c.jumpStrength = jumpStrength;
            c.walkDamping = walkDamping;
            c.playerGroundCheck = Add<PlayerGroundCheck>(groundCheck);
        });
        Add<PlayerMovement>(player, m =>
        {
            m.actionEvent = Action;
            m.isInputBlocked = isInputBlocked;
        });
        groundCheck.SendMessage("OnTriggerEnter2D", ground.GetComponent<Collider2D>());
    }

    static void Cinematics()
    {
        Fade();
        Add<LevelManager>(Obj("levelmanager"), m =>
        {
            m.isInputBlocked = isInputBlocked;
            m.fadeInEvent = FadeIn;
            m.fadeInDuration = fadeInDuration;
        });
        var intro = Obj("intro");
        Add<Animator>(intro);
        Add<AnimatorState>(intro, s =>
        {
            s.behaviour = ScriptableObject.CreateInstance<IntroCinematicBehaviour>();
            s.seconds = 4;
        });
        Add<PlayerTeleport>(Obj("skip"));
    }

    static void RoadToLevel1()
    {
        Fade();
        Player(0);
    }

    static void GameOver()
    {
        Fade();
        var exit = Add<ExitGame>(Obj("exit"));
        buttons["Quit"] = new UnityEvent();
        buttons["Quit"].AddListener(exit.Exit);
    }
}

/// <summary>
/// The example's part of an animator: a state that ends `seconds` after it starts, or after `trigger`
/// is set where one is named, and then calls its behaviour's OnStateExit, as the animator would.
/// </summary>
public class AnimatorState : MonoBehaviour
{
    public StateMachineBehaviour behaviour;
    public string trigger;
    public float seconds;
    float time;

    void Update()
    {
        var animator = GetComponent<Animator>();
        if (trigger != null && !animator.parameters.ContainsKey(trigger)) return;
        time += Time.deltaTime;
        if (time < seconds - 1e-4f) return;
        enabled = false;
        behaviour.OnStateExit(animator, new AnimatorStateInfo(), 0);
    }
}
