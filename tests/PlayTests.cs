using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    static float X(string name) => Object(name).transform.position.x;

    [Fact]
    public void TapsOnEachHalfMoveThatCarBetweenItsLanes()
    {
        Launch();
        // Car_1 starts in its lane near -2.2 and car_2 near 2.2; a tap at x 200 moves the left car
        // and taps at 900 or 1000 move the right one. The 0.1-wide ranges allow for where the move
        // settles.
        Run("click Play", "tap 200", "tap 900", "wait 0.5");
        Assert.InRange(X("car_1"), -1.1f, -1f);
        Assert.InRange(X("car_2"), 1f, 1.1f);

        Run("tap 1000", "wait 0.5");
        Assert.InRange(X("car_1"), -1.1f, -1f);
        Assert.InRange(X("car_2"), 2.1f, 2.2f);
    }

    [Fact]
    public void TapMidMoveSendsTheCarBackTowardsItsFirstLane()
    {
        Launch();
        // A second tap before the first move ends turns the car back, so after 0.5 s it is at its
        // first lane again.
        Run("click Play", "tap 200", "tap 200");
        Assert.True(X("car_1") > -2.2f);
        Run("wait 0.5");
        Assert.InRange(X("car_1"), -2.2f, -2.1f);
        Run("tap 200", "wait 0.5");
        Assert.InRange(X("car_1"), -1.1f, -1f);
    }

    [Fact]
    public void CubeAndCircleSpawnEveryHalfSecondOnOppositeHalvesFallAndAreRemovedBelowTheScreen()
    {
        Launch();
        Run("click Play");
        // Disabling both cars' colliders keeps falling objects from ending the run.
        CarsIgnoreHits();
        GameObject[] Falling(string name) => Engine.Objects.Where(o => o.name == name + "(Clone)").ToArray();
        var cube = Falling("Cube").Single();
        var circle = Falling("Circle").Single();
        // A new pair spawns every 0.5 s, and the halves swap each round, with the cube on the left
        // first.
        for (int round = 0; round < 3; round++)
        {
            if (round > 0) Run("wait 0.5");
            var cubeLeft = round % 2 == 0;
            Assert.Equal(cubeLeft, Falling("Cube").Last().transform.position.x < 0);
            Assert.Equal(cubeLeft, Falling("Circle").Last().transform.position.x > 0);
        }
        // The first cube, spawned at y 6, has fallen 5 units a second for the one second of waits,
        // so it sits at y 1.
        Assert.Equal(6 - 1f * 5, cube.transform.position.y, 3);

        Run("wait 2");
        Assert.DoesNotContain(cube, Engine.Objects);
        Assert.DoesNotContain(circle, Engine.Objects);
    }

    [Fact]
    public void CaughtCircleScoresWithASoundAndBeatingAStoredBestShowsFireworks()
    {
        // With a stored best of 1, the first circle only ties it; the second makes 2, which beats
        // it, so fireworks show and their sound precedes the coin.
        PlayerPrefs.SetInt(Const.HIGH_SCORE, 1);
        Launch();
        Run("click Play");
        Take();
        Drop(false, -2.2f);
        Run("wait 0.1");
        Assert.Equal("1", Text("PlayScore"));
        Assert.Equal("sound coin\n", Take());
        Assert.False(Object("Fireworks").activeSelf);

        Drop(false, 2.2f);
        Run("wait 0.1");
        Assert.Equal("2", Text("PlayHighScore"));
        Assert.True(Object("Fireworks").activeSelf);
        Assert.Equal("sound firework\nsound coin\n", Take());
    }

    [Fact]
    public void CubeHitExplodesFreezesHidesTheCarAndShowsGameOverOneRealSecondLater()
    {
        Launch();
        Run("click Play");
        Take();
        // A cube on car_2's lane at x 2.2 explodes there, stops time and hides that car's sprite.
        var cube = Drop(true, 2.2f);
        Run("wait 0.1");
        Assert.Equal("sound explosion\nvibrate\n", Take());
        Assert.Equal(0, Time.timeScale);
        var frozenAt = cube.transform.position.y;
        Assert.False(Object("car_2").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(2.2f, Object("Explosion(Clone)").transform.position.x);

        // The cube stays frozen, yet game over still appears once between 0.9 and 1.1 real seconds
        // have passed since the drop.
        Run("wait 0.8");
        Assert.Equal(frozenAt, cube.transform.position.y);
        Assert.False(Object("GameOver").activeSelf);
        Run("wait 0.2");
        Assert.True(Object("GameOver").activeSelf);
        Assert.Equal("sound gameover\n", Take());
    }

    [Fact]
    public void BestScoreIsStoredOnlyWhenBeatenKeptAfterARestartAndFireworksNeedANonZeroBest()
    {
        // With no stored best, a first score of 1 shows no fireworks but is stored; after
        // relaunch, dying at score 0 keeps that 1.
        Launch();
        Run("click Play");
        Drop(false, -2.2f);
        Run("wait 0.1");
        Assert.False(Object("Fireworks").activeSelf);
        Drop(true, -2.2f);
        Run("wait 1.1");
        Assert.Equal("1", Text("HighScore"));

        Launch();
        Run("click Play");
        Assert.Equal("1", Text("PlayHighScore"));
        Drop(true, -2.2f);
        Run("wait 1.1");
        Assert.Equal(1, PlayerPrefs.GetInt(Const.HIGH_SCORE));
        Assert.Equal("1", Text("HighScore"));
    }

    [Fact]
    public void EveryTenSecondsOfPlayTheGameRunsFasterAndTheRoadScrollIsSet()
    {
        Launch();
        Run("click Play");
        CarsIgnoreHits();
        // The speed-up comes at ten seconds: time scale is 1 at 9.9 s and 1.1 at 10.1 s.
        Run("wait 9.9");
        Assert.Equal(1f, Time.timeScale);
        Run("wait 0.2");
        Assert.Equal(1.1f, Time.timeScale, 3);

        var road = Object("Road").transform;
        var y = road.position.y;
        Player.Frames(1);
        // Expected road step over one frame is 5 × 1.1 × 1.1 / 60 ≈ 0.1008 units.
        Assert.Equal(5 * 1.1f * 1.1f / 60, y - road.position.y, 3);
    }
}
