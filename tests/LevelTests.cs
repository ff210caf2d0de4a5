/*
 * Each test boots "Level1" afresh, then steps it with command lines and reads objects by name
 * through O. Every wait is a whole number of 0.02 s frames, so each assertion falls between known
 * frames; for example, "wait 0.66" runs exactly 33 frames.
 */
using UnityEngine;
using UnityEngine.U2D;
using Xunit;
using static StartTests;

/// <summary>The hammer, the end, the hint and the restart in "Level1", driven through the example's scenes and commands.</summary>
public class LevelTests
{
    /// <summary>
    /// Compares only x and y, within a squared distance of 1e-4 (0.01 units), and ignores z; the
    /// rotation must equal the z-axis rotation exactly. An offset of (0.005, 0) gives 2.5e-5 and
    /// passes.
    /// </summary>
    static bool ShapeAt(float x, float y, float degrees)
    {
        var shape = O("shape").transform;
        var offset = shape.position - new Vector3(x, y);
        return offset.x * offset.x + offset.y * offset.y < 1e-4f && shape.rotation == Quaternion.AngleAxis(degrees, new Vector3(0, 0, 1));
    }

    [Fact]
    public void TheHammerSendsAShapeToItsOtherPoseAndBackOnlyInRangeAndNotMidJump()
    {
        Scenes.Boot("Level1");
        var animator = O("player").GetComponent<Animator>();
        // The player jumps and then leaves the ground, so the hammer press lands mid-jump; even
        // with the shape in range, the test expects no hammerTime parameter and an unmoved shape.
        Do("wait 0.02", "press jump", "wait 0.02", "exit ground groundcheck", "enter hammer shape", "press hammer", "wait 1");
        Assert.False(animator.parameters.ContainsKey("hammerTime"));
        Assert.True(ShapeAt(-9, 0, 0));

        // From the ground the swing sets hammerTime by 0.66 s while the shape still holds its
        // first pose; 3 s later it sits at its other pose, (-11, 2) turned 90 degrees.
        Do("enter ground groundcheck", "wait 0.02", "press hammer", "wait 0.66");
        Assert.True(animator.parameters.ContainsKey("hammerTime"));
        Assert.True(ShapeAt(-9, 0, 0));
        Do("wait 3");
        Assert.True(ShapeAt(-11, 2, 90));

        // Out of range the press leaves the shape where it is; back in range it returns to (-9, 0,
        // 0) within 3.7 s.
        Do("exit hammer shape", "press hammer", "wait 1");
        Assert.True(ShapeAt(-11, 2, 90));
        Do("enter hammer shape", "press hammer", "wait 3.7");
        Assert.True(ShapeAt(-9, 0, 0));
    }

    [Fact]
    public void AShapeWithNowhereToGoThrowsWhenHit()
    {
        Scenes.Boot("Level1");
        O("shape").GetComponent<HittableShape>().otherPosition = null;
        Do("wait 0.02", "enter hammer shape", "press hammer");
        // The throw comes out of the wait, not the press, because the hit lands a few frames
        // later. It reaches the test as a plain Exception because Send invokes with
        // DoNotWrapExceptions.
        Assert.Equal("The HittableShape has nowhere to go!!! Set the otherPosition", Assert.Throws<System.Exception>(() => Do("wait 0.7")).Message);
    }

    [Fact]
    public void TheHammerMovesAPlatformToTheOtherSideAndRedrawsIt()
    {
        Scenes.Boot("Level1");
        Do("wait 0.02", "enter hammer platform", "press hammer", "wait 0.7");
        Assert.Equal("far platform", O("platform").GetComponent<SpriteShapeController>().spriteShape.name);
        Assert.False(O("platform").GetComponent<PolygonCollider2D>().enabled);
    }

    [Fact]
    public void AWrappedShapeKeepsItsPlaceAndItsPoses()
    {
        Scenes.Boot("Level1");
        // The shape leaves the level and is expected at x 11, which is -9 plus the level width of
        // 20; its initial and target x move with it.
        Do("wait 0.02", "exit shape level", "wait 1");
        var shape = O("shape").GetComponent<HittableShape>();
        Assert.True(ShapeAt(11, 0, 0));
        Assert.Equal((11f, 11f), (shape.initialPosition.x, shape.targetPosition.x));
    }

    [Fact]
    public void ActionAtTheEndPlaysTheEndingAndThenLoadsGameOverOnlyInRange()
    {
        Scenes.Boot("Level1");
        Do("wait 0.02", "press action", "wait 4");
        Assert.Equal("Level1", Scene);
        Do("enter player end");
        Assert.True(O("end tooltip").activeSelf);
        // The ending keeps "Level1" active through 2.9 s and reaches GameOver by 3.1 s, because a
        // LoadScene call only takes effect at the end of its frame.
        Do("press action", "wait 2.9");
        Assert.False(O("end tooltip").activeSelf);
        Assert.Equal("Level1", Scene);
        Do("wait 0.2");
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void ThePlayerInTheHintZoneShowsTheHintAndOtherCollidersDoNot()
    {
        Scenes.Boot("Level1");
        Do("wait 0.02", "enter hammer hintzone");
        Assert.False(O("hint").activeSelf);
        Do("enter player hintzone");
        Assert.True(O("hint").activeSelf);
        Do("exit player hintzone");
        Assert.False(O("hint").activeSelf);
    }

    [Fact]
    public void RestartingShakesTheDoorHidesThePlayerAndReloadsTheLevel()
    {
        Scenes.Boot("Level1");
        var player = O("player");
        var teleport = player.GetComponent<PlayerTeleport>();
        Do("wait 0.02");
        // Shake is asserted before any frame runs, so the coroutine's steps up to its first yield
        // run inside this call.
        teleport.StartCoroutine(teleport.AnimateRestartLevel(O("door").GetComponent<DoorComponent>()));
        Assert.True(O("door").GetComponent<Animator>().parameters.ContainsKey("Shake"));
        // The sprite hides between 0.2 and 0.26 s. The same player object remains at 1.46 s, and
        // by 1.52 s the reload has built a new one.
        Do("wait 0.2");
        Assert.True(player.GetComponent<SpriteRenderer>().enabled);
        Do("wait 0.06");
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);
        Do("wait 1.2");
        Assert.Same(player, O("player"));
        Do("wait 0.06");
        Assert.Equal("Level1", Scene);
        Assert.NotSame(player, O("player"));
    }
}
