/*
 * Boots "Level1" for each test and checks the tower. The tests cover the door switching between
 * the inside and outside views behind the fade, what the post-processing volume renders for each
 * view, the wall, hole and platform drawings, and wrapping the player at the level's edges. The
 * last test loads the level in edit mode before booting it for play.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.U2D;
using Xunit;
using static StartTests;

/// <summary>The tower's jobs in "Level1", driven through the example's scenes and commands.</summary>
public class TowerTests
{
    /// <summary>
    /// Names the sprite shape that the named object's controller draws.
    /// </summary>
    static string Shape(string name) => O(name).GetComponent<SpriteShapeController>().spriteShape.name;

    [Fact]
    public void TheDoorSwitchesTheViewAndTheRenderedEffectBehindTheFadeOnlyWithThePlayerInRange()
    {
        Scenes.Boot("Level1");
        var volume = O("volume").GetComponent<PostProcessVolume>();
        // Fetches the same settings object that the volume hands to its renderer, so the test sees
        // the value being rendered.
        volume.profile.TryGetSettings(out TowerEffect effect);
        Do("wait 0.1", "press action", "wait 1");
        Assert.Empty(O("door").GetComponent<Animator>().parameters);
        Assert.False(Scenes.isInputBlocked.Value);

        // At 0.48 s the door shakes, input is blocked and the outside is still shown. One frame
        // later the groups have swapped, and the settings and the value the volume drew at the end
        // of that frame both read 1.
        Do("enter player door", "press action", "wait 0.48");
        Assert.True(O("door").GetComponent<Animator>().parameters.ContainsKey("Shake"));
        Assert.True(Scenes.isInputBlocked.Value);
        Assert.True(O("outside group").activeSelf);
        Do("wait 0.02");
        Assert.Equal((true, false), (O("inside group").activeSelf, O("outside group").activeSelf));
        Assert.Equal((1, 1), ((int)effect.isInside, volume.context.command.drawnProperties.GetInt("_isInside")));
        Assert.True(Scenes.isInputBlocked.Value);
        // Input is free again by 0.76 s, with the fade opening.
        Do("wait 0.26");
        Assert.False(Scenes.isInputBlocked.Value);
        Assert.True(O("fade").GetComponent<SpriteMask>().alphaCutoff < 1);

        Do("press action", "wait 0.5");
        Assert.Equal((false, true), (O("inside group").activeSelf, O("outside group").activeSelf));
        Assert.Equal(0, volume.context.command.drawnProperties.GetInt("_isInside"));
    }

    [Fact]
    public void TheWallHoleAndPlatformAreDrawnForTheView()
    {
        Scenes.Boot("Level1");
        Do("wait 0.02");
        var collider = O("platform").GetComponent<PolygonCollider2D>();
        Assert.Equal(("outside wall", "outside hole", "outside platform", true),
            (O("wall").GetComponent<SpriteRenderer>().sprite.name, Shape("hole"), Shape("platform"), collider.enabled));
        // The assertions right after Raise, with no frame between, expect the listeners to respond
        // within the call.
        Scenes.Door.Raise();
        Assert.Equal(("inside wall", "inside hole", "far platform", false),
            (O("wall").GetComponent<SpriteRenderer>().sprite.name, Shape("hole"), Shape("platform"), collider.enabled));
    }

    [Fact]
    public void LeavingTheLevelAtEitherSideWrapsThePlayerByTheLevelWidth()
    {
        Scenes.Boot("Level1");
        // With a level width of 20, x -10.5 wraps to 9.5 and x 10.5 wraps to -9.5.
        Do("wait 0.02", "at player -10.5 0", "exit player level");
        Assert.Equal(9.5f, O("player").transform.position.x, 3);
        Do("at player 10.5 0", "exit player level");
        Assert.Equal(-9.5f, O("player").transform.position.x, 3);
    }

    [Fact]
    public void InEditModeTheBackgroundFollowsTheLevelWidthAndTheManagerIsPinnedAndInPlayTheBackgroundHides()
    {
        // In edit mode the background is expected scaled to 20 by 1000 at its parent's origin and
        // the level pinned at z -10; once played, the background hides after one frame.
        Example.Main(new[] { "--edit" });
        var background = O("background").transform;
        Assert.True(background.localScale == new Vector3(20, 1000, 1) && background.localPosition == Vector3.zero);
        Assert.True(O("level").transform.position == new Vector3(0, 0, -10));
        Assert.True(O("background").activeSelf);
        Scenes.Boot("Level1");
        Do("wait 0.02");
        Assert.False(O("background").activeSelf);
    }
}
