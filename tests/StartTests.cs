/*
 * Provides Do, O and Scene, which the other test classes import with using static, and tests the
 * start: walking and jumping on the road, the intro and its skip keys, the fade mask and the quit
 * button. Every test boots its scene afresh before driving it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The jobs of the start, driven through the example's scenes and commands.</summary>
public class StartTests
{
    internal static void Do(params string[] lines)
    {
        // The line itself is the failure message, so a rejected command names itself.
        foreach (var line in lines) Assert.True(Example.Execute(line), line);
    }

    internal static GameObject O(string name) => Scenes.objects[name];
    /// <summary>
    /// Tests read this to tell whether a pending load has happened yet.
    /// </summary>
    internal static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void ThePlayerWalksTurnsStopsAndJumpsOnlyFromTheGroundAndWhileInputIsFree()
    {
        Scenes.Boot("RoadToLevel1");
        var player = O("player");
        var body = player.GetComponent<Rigidbody2D>();
        var animator = player.GetComponent<Animator>();
        Do("hold right", "wait 0.1");
        // The expected speed works out to 9, checked to three decimals after five frames of
        // holding right.
        Assert.Equal(0.5f * 0.02f * 1000 * 0.9f, body.velocity.x, 3);
        Assert.True(player.transform.localScale.x > 0);
        Do("hold left", "wait 0.1");
        Assert.True(player.transform.localScale.x < 0);
        Do("release left", "wait 0.5");
        Assert.Equal(0, body.velocity.x, 3);

        // One frame after the press the body rises at 8 and jumping is true.
        Do("press jump", "wait 0.02");
        Assert.Equal((8f, true), (body.velocity.y, animator.GetBool("jumping")));
        body.velocity = new Vector2(0, 0);
        Do("exit ground groundcheck", "press jump", "wait 0.02");
        Assert.Equal(0, body.velocity.y);

        // While input is blocked, holding and jumping leave both velocities at 0. The blocked
        // press is read as down for its next frame only, so it does not fire once input is free
        // again.
        Scenes.isInputBlocked.SetValue(true);
        Do("enter ground groundcheck", "hold right", "press jump", "wait 0.1");
        Assert.Equal((0f, 0f), (body.velocity.x, body.velocity.y));
        Scenes.isInputBlocked.SetValue(false);
        Do("release right", "wait 0.02");
        Assert.Equal(0, body.velocity.y);
    }

    [Fact]
    public void WhenTheIntroEndsInputIsBlockedWhileTheFadeCoversTheScreenThenTheRoadLoads()
    {
        Scenes.Boot("Cinematics");
        // The intro blocks input by 4 s. At 4.4 s the fade covers the screen and the scene is
        // still "Cinematics"; by 4.6 s the road has loaded and input is free.
        Do("wait 4");
        Assert.True(Scenes.isInputBlocked.Value);
        Do("wait 0.4");
        Assert.Equal("Cinematics", Scene);
        Assert.True(O("fade").GetComponent<SpriteMask>().alphaCutoff > 0.5f);
        Do("wait 0.2");
        Assert.Equal("RoadToLevel1", Scene);
        Assert.False(Scenes.isInputBlocked.Value);
    }

    [Fact]
    public void EOrSpaceOrEscapeSkipTheIntroOnlyInCinematics()
    {
        foreach (var key in new[] { "e", "space", "escape" })
        {
            Scenes.Boot("Cinematics");
            Do("press " + key);
            Assert.Equal("RoadToLevel1", Scene);
        }
        // In the road scene the skip keys reload nothing, so the same player object remains.
        var player = O("player");
        Do("press e", "press escape");
        Assert.Same(player, O("player"));
    }

    [Fact]
    public void TheMaskOpensAtTheStartAndFollowsTheFadeEvents()
    {
        // One frame in, the mask reads between 0.9 and 1 and opens to 0 by 1.06 s. FadeIn closes
        // it to 1 within 0.5 s, and FadeOut opens it to 0 within 0.52 s.
        Scenes.Boot("GameOver");
        var mask = O("fade").GetComponent<SpriteMask>();
        Do("wait 0.02");
        Assert.InRange(mask.alphaCutoff, 0.9f, 1);
        Do("wait 1.04");
        Assert.Equal(0, mask.alphaCutoff);
        Scenes.FadeIn.Raise();
        Do("wait 0.2");
        Assert.InRange(mask.alphaCutoff, 0.6f, 0.9f);
        Do("wait 0.3");
        Assert.Equal(1, mask.alphaCutoff);
        Scenes.FadeOut.Raise();
        Do("wait 0.52");
        Assert.Equal(0, mask.alphaCutoff);
    }

    [Fact]
    public void TheQuitButtonQuits()
    {
        Scenes.Boot("GameOver");
        // quitRequested is the flag that stops PlayerLoop.Run.
        Do("click Quit");
        Assert.True(Application.quitRequested);
    }
}
