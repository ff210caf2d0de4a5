// The example's assets and scenes, built in code as the asset and scene files would hold them. Scripts
// answer each other only through GameEvents and GameEventListeners, as the scenes wire them.
using System;
using System.Collections.Generic;
using TALVADOR;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.U2D;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

/// <summary>
/// Builds the assets once per Boot, and each scene's objects whenever that scene loads, wiring
/// scripts to the shared assets. The assets are ScriptableObjects, which belong to no scene, so
/// they outlive every load. The objects and buttons dictionaries hold only the scene built last.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each Boot replaces these, and scripts keep references to them. One isInputBlocked is
    /// therefore shared by LevelManager, PlayerMovement and DoorComponent.
    /// </summary>
    public static BooleanVariable isInputBlocked;
    public static FloatVariable walkSpeed, jumpStrength, walkDamping, fadeInDuration, fadeOutDuration;
    public static IntVariable levelWidth;
    /// <summary>
    /// It is made in Boot, outside every scene builder, and handed to the road's CloudSpawner with
    /// a SpriteRenderer and a Cloud on it.
    /// </summary>
    static GameObject cloudPrefab;
    public static GameEvent Action, HammerHit, FadeIn, FadeOut, Door, HintShown, HintHidden;
    /// <summary>The active scene's objects by name, and its buttons.</summary>
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Cleared with objects before each build. GameOver adds "Quit", which Example's click command
    /// invokes.
    /// </summary>
    public static readonly Dictionary<string, UnityEvent> buttons = new Dictionary<string, UnityEvent>();

    /// <summary>Makes the assets, registers the scenes and loads the first one, in play or edit mode.</summary>
    public static void Boot(string firstScene, bool editMode = false)
    {
        // Reset comes before any asset is made, since CreateInstance and Instantiate already send
        // OnEnable through PlayerLoop.
        PlayerLoop.Reset();
        Application.isPlaying = !editMode;
        // The input flag gets only resetOnStart; its Value keeps the default false.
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
        HintShown = Asset<GameEvent>();
        HintHidden = Asset<GameEvent>();
        cloudPrefab = new GameObject("cloud");
        Add<SpriteRenderer>(cloudPrefab);
        Add<Cloud>(cloudPrefab);
        Register("Cinematics", Cinematics);
        Register("RoadToLevel1", RoadToLevel1);
        Register("GameOver", GameOver);
        Register("Level1", Level1);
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

    /// <summary>
    /// Each builder runs wrapped, so objects and buttons start empty and hold only the scene being
    /// built; the builders themselves only add.
    /// </summary>
    static void Register(string name, System.Action build) => SceneManager.scenesInBuild[name] = () =>
    {
        objects.Clear();
        buttons.Clear();
        build();
    };

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates: "seat" at (6, 1)
    /// under the catapult at (6, 0) gets local position (0, 1). A later object with the same name
    /// replaces the earlier one in objects.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return objects[name] = go;
    }

    static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

    /// <summary>
    /// It is made with new and a name only, so no OnEnable is sent, even for a SpriteShape.
    /// </summary>
    static T Blank<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>
    /// Each call adds its own GameEventListener with a fresh UnityEvent holding one response, so
    /// one object can answer several events, as hintzone does.
    /// </summary>
    static void Listen(GameObject go, GameEvent gameEvent, UnityAction response)
    {
        var listener = Add<GameEventListener>(go);
        listener.Event = gameEvent;
        listener.Response = new UnityEvent();
        listener.Response.AddListener(response);
    }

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
        // The "Player" tag is what the hint zone's trigger is set to look for. The -1 x scale is
        // what makes Print report "left".
        var player = Obj("player", x);
        player.tag = "Player";
        player.transform.localScale = new Vector3(-1, 1, 1);
        Add<Rigidbody2D>(player);
        Add<SpriteRenderer>(player);
        Add<Collider2D>(player);
        Add<PlayerTeleport>(player);
        // The ground check sits half a unit below the player's centre, and the hammer half a unit
        // to its left, the side it faces at start. Both follow the player's position as its
        // children.
        var groundCheck = Obj("groundcheck", x, -0.5f, player);
        Add<Collider2D>(groundCheck);
        var hammer = Obj("hammer", x - 0.5f, 0, player);
        hammer.tag = "Hammer";
        Add<Collider2D>(hammer);
        Add<Hammer>(hammer);
        var controller = Add<PlayerController>(player);
        controller.hammerHitEvent = HammerHit;
        controller.animator = Add<Animator>(player);
        controller.walkSpeed = walkSpeed;
        controller.jumpStrength = jumpStrength;
        controller.walkDamping = walkDamping;
        controller.playerGroundCheck = Add<PlayerGroundCheck>(groundCheck);
        var movement = Add<PlayerMovement>(player);
        movement.actionEvent = Action;
        movement.isInputBlocked = isInputBlocked;
        // The scene is still loading here, so SendMessage holds the contact until the load ends.
        // PlayerGroundCheck then gets OnTriggerEnter2D with the ground's collider.
        groundCheck.SendMessage("OnTriggerEnter2D", ground.GetComponent<Collider2D>());
    }

    static void Cinematics()
    {
        Fade();
        var levelManager = Add<LevelManager>(Obj("levelmanager"));
        levelManager.isInputBlocked = isInputBlocked;
        levelManager.fadeInEvent = FadeIn;
        levelManager.fadeInDuration = fadeInDuration;
        var intro = Obj("intro");
        Add<Animator>(intro);
        var introState = Add<AnimatorState>(intro);
        introState.behaviour = ScriptableObject.CreateInstance<IntroCinematicBehaviour>();
        // With no trigger, the state counts from its first Update, so "wait 4" ends the intro and
        // calls IntroCinematicBehaviour.OnStateExit.
        introState.seconds = 4;
        Add<PlayerTeleport>(Obj("skip"));
    }

    /// <summary>The road, under drifting clouds, to the catapult that throws the player to "Level1".</summary>
    static void RoadToLevel1()
    {
        Fade();
        Player(0);
        var camera = Add<Camera>(Obj("camera"));
        camera.aspect = 2;
        var clouds = Add<CloudSpawner>(Obj("clouds"));
        clouds.camera = camera;
        clouds.cloudPrefab = cloudPrefab;
        clouds.cloudSprites = new List<Sprite> { Blank<Sprite>("cloud 1"), Blank<Sprite>("cloud 2") };
        (clouds.minCloudSpeed, clouds.maxCloudSpeed) = (0.5f, 1.5f);
        (clouds.minCloudScale, clouds.maxCloudScale) = (0.5f, 1.5f);
        (clouds.minCloudCreationDelay, clouds.maxCloudCreationDelay) = (2, 5);

        var catapult = Add<Catapult>(Obj("catapult", 6));
        catapult.targetSceneName = "Level1";
        catapult.animator = Add<Animator>(catapult.gameObject);
        catapult.containedParent = Obj("seat", 6, 1, catapult.gameObject).transform;
        catapult.tooltip = Obj("catapult tooltip", 6, 2, catapult.gameObject);
        catapult.fadeOutEvent = FadeIn;
        // In this scene only the catapult listens to Action, so Throw answers every Action raised
        // here.
        Listen(catapult.gameObject, Action, catapult.Throw);
    }

    static void GameOver()
    {
        Fade();
        var exit = Add<ExitGame>(Obj("exit"));
        // Buttons hold UnityEvents rather than objects, so "click Quit" calls ExitGame.Exit
        // directly.
        buttons["Quit"] = new UnityEvent();
        buttons["Quit"].AddListener(exit.Exit);
    }

    /// <summary>The tower: a door between its outside and inside, and the parts that the view switches.</summary>
    static void Level1()
    {
        Fade();
        Player(0);
        var level = Obj("level", 1, 1);
        var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        // The profile is made without Asset, so it gets OnEnable once, with empty settings; the
        // TowerEffect is added afterwards.
        profile.settings.Add(ScriptableObject.CreateInstance<TowerEffect>());
        var tower = Add<TowerLevelManager>(level);
        tower.levelBg = Obj("background", 3, 2, level);
        tower.levelWidth = levelWidth;
        tower.insideGroups.Add(Obj("inside group"));
        tower.outsideGroups.Add(Obj("outside group"));
        tower.postProcessVolume = Add<PostProcessVolume>(Obj("volume"));
        tower.postProcessVolume.profile = profile;
        // The door goes through two steps: the door answers Action with doorway.Action, and the
        // level answers Door with GoThroughDoor. The door component holds Door as its Event.
        Listen(level, Door, tower.GoThroughDoor);

        var door = Obj("door", 3);
        var doorway = Add<DoorComponent>(door);
        doorway.Event = Door;
        doorway.tooltip = Obj("door tooltip", 3, 1, door);
        doorway.animator = Add<Animator>(door);
        doorway.isInputBlocked = isInputBlocked;
        doorway.fadeInEvent = FadeIn;
        doorway.fadeInDuration = fadeInDuration;
        doorway.fadeOutEvent = FadeOut;
        doorway.fadeOutDuration = fadeOutDuration;
        Listen(door, Action, doorway.Action);

        var wall = Obj("wall");
        Add<SpriteRenderer>(wall);
        var wallSprites = Add<InsideOutsideSprite>(wall);
        wallSprites.inside = Blank<Sprite>("inside wall");
        wallSprites.outside = Blank<Sprite>("outside wall");
        var hole = Add<ToggleableHole>(Obj("hole", -2));
        hole.insideShape = Blank<SpriteShape>("inside hole");
        hole.outsideShape = Blank<SpriteShape>("outside hole");
        hole.shapeController = Add<SpriteShapeController>(hole.gameObject);
        var platform = Add<ToggleablePlatform>(Obj("platform", -4, 2));
        platform.insideShape = Blank<SpriteShape>("inside platform");
        platform.outsideShape = Blank<SpriteShape>("outside platform");
        platform.farShape = Blank<SpriteShape>("far platform");
        platform.shapeController = Add<SpriteShapeController>(platform.gameObject);
        platform.polygonCollider = Add<PolygonCollider2D>(platform.gameObject);
        // Tooltips built inactive, like this one, appear in Print's shown list only once something
        // activates them.
        platform.tooltip = Obj("platform tooltip", -4, 3, platform.gameObject, false);
        Listen(platform.gameObject, HammerHit, platform.OnHammerHit);

        var shape = Add<HittableShape>(Obj("shape", -9));
        Add<Collider2D>(shape.gameObject);
        Add<MirroredElement>(shape.gameObject);
        shape.tooltip = Obj("shape tooltip", -9, 1, shape.gameObject, false);
        // The other position is a separate object, not a child, at (-11, 2) and turned 90° about
        // z, with its own sprite renderer.
        shape.otherPosition = Add<HittableShapeOtherPosition>(Obj("shapepose", -11, 2));
        shape.otherPosition.transform.rotation = Quaternion.AngleAxis(90, new Vector3(0, 0, 1));
        Add<SpriteRenderer>(shape.otherPosition.gameObject);
        Listen(shape.gameObject, HammerHit, shape.OnHammerHit);

        var end = Obj("end", 8);
        Add<Animator>(end);
        var ending = Add<EndGameAnimation>(end);
        ending.tooltip = Obj("end tooltip", 8, 1, end, false);
        var endState = Add<AnimatorState>(end);
        endState.behaviour = ScriptableObject.CreateInstance<EndGameBehaviour>();
        // With a trigger named, the state waits until the animator has an "EndGame" parameter, and
        // only then counts its 3 seconds.
        endState.trigger = "EndGame";
        endState.seconds = 3;
        Listen(end, Action, ending.OnAction);

        var hintZone = Obj("hintzone", -7);
        var hintTrigger = Add<GameEvent2DTrigger>(hintZone);
        hintTrigger.triggeredTag = "Player";
        hintTrigger.OnTriggerEnter2DGameEvent = HintShown;
        hintTrigger.OnTriggerExit2DGameEvent = HintHidden;
        // The hint starts inactive. The zone's trigger raises HintShown and HintHidden for objects
        // tagged Player, and the zone answers them by showing and hiding the hint.
        var hint = Obj("hint", -7, 2, null, false);
        Listen(hintZone, HintShown, () => hint.SetActive(true));
        Listen(hintZone, HintHidden, () => hint.SetActive(false));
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
    /// <summary>
    /// Seconds counted since the state began, or since its trigger was first seen.
    /// </summary>
    float time;

    void Update()
    {
        var animator = GetComponent<Animator>();
        // ContainsKey means any value counts, so SetBool(trigger, false) would end the wait as
        // well as SetTrigger.
        if (trigger != null && !animator.parameters.ContainsKey(trigger)) return;
        time += Time.deltaTime;
        // The 1e-4 slack lets a sum of frame times that rounds just under seconds still end the
        // state, as forty steps of 0.1 toward 4 can.
        if (time < seconds - 1e-4f) return;
        // Disabling first means no further Update, as a disabled behaviour gets none, so
        // OnStateExit runs once.
        enabled = false;
        behaviour.OnStateExit(animator, new AnimatorStateInfo(), 0);
    }
}
