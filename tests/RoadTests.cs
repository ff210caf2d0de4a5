/*
 * Seeds the random stream and boots "RoadToLevel1" in each test. One test checks where clouds
 * spawn, how they drift and where they die; the other follows the catapult from its tooltip
 * through the throw and fade to the next scene.
 */
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>The clouds and the catapult of "RoadToLevel1", driven through the example's scenes and commands.</summary>
public class RoadTests
{
    [Fact]
    public void CloudsSpawnOverTheViewDriftRightDieFarRightAndKeepComing()
    {
        // A fixed seed keeps the count of nine clouds and their ranges the same from run to run.
        Random.InitState(1);
        Scenes.Boot("RoadToLevel1");
        Do("wait 0.02");
        var clouds = Object.FindObjectsOfType<Cloud>();
        Assert.Equal(9, clouds.Length);
        Assert.All(clouds, cloud =>
        {
            Assert.InRange(cloud.transform.position.x, -20, 10);
            Assert.InRange(cloud.transform.position.y, -5, 5);
            Assert.InRange(cloud.transform.localScale.x, 0.5f, 1.5f);
            Assert.Contains(cloud.GetComponent<SpriteRenderer>().sprite, O("clouds").GetComponent<CloudSpawner>().cloudSprites);
        });
        var spawnedAt = clouds[0].transform.position.x;
        Do("wait 1");
        Assert.InRange(clouds[0].transform.position.x - spawnedAt, 0.5f, 1.5f);
        // Placing the cloud 49.9 and then 50.1 units right of where it spawned brackets the point
        // where it is destroyed. The Assert.True and Assert.False checks rely on a destroyed
        // object converting to false.
        clouds[0].transform.position = new Vector3(spawnedAt + 49.9f, 0);
        Do("wait 0.02");
        Assert.True(clouds[0]);
        clouds[0].transform.position = new Vector3(spawnedAt + 50.1f, 0);
        Do("wait 0.02");
        Assert.False(clouds[0]);
        // After 5 s more than eight clouds exist again, so spawning goes on after the first batch.
        Do("wait 5");
        Assert.True(Object.FindObjectsOfType<Cloud>().Length > 8);
    }

    [Fact]
    public void TheCatapultThrowsThePlayerInRangeFadesAndLoadsLevel1()
    {
        Scenes.Boot("RoadToLevel1");
        var player = O("player");
        // An action press before the player reaches the catapult sets no animator parameter.
        Do("wait 1.1", "press action");
        Assert.Empty(O("catapult").GetComponent<Animator>().parameters);
        Do("enter player catapult");
        Assert.True(O("catapult tooltip").activeSelf);

        // The throw seats the player at the seat's origin, turns off gravity and movement, and
        // sets Throw.
        Do("press action");
        Assert.False(O("catapult tooltip").activeSelf);
        Assert.Same(O("seat").transform, player.transform.parent);
        Assert.True(player.transform.localPosition == Vector3.zero);
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(player.GetComponent<PlayerMovement>().enabled);
        Assert.True(O("catapult").GetComponent<Animator>().parameters.ContainsKey("Throw"));
        // The mask is still at 0 at 2.9 s and over 0.5 by 3.1 s. The scene stays until 4.4 s and
        // is "Level1" by 4.6 s.
        Do("wait 2.9");
        Assert.Equal(0, O("fade").GetComponent<SpriteMask>().alphaCutoff);
        Do("wait 0.2");
        Assert.True(O("fade").GetComponent<SpriteMask>().alphaCutoff > 0.5f);
        Do("wait 1.3");
        Assert.Equal("RoadToLevel1", Scene);
        Do("wait 0.2");
        Assert.Equal("Level1", Scene);
        Assert.True(O("player"));
    }
}
