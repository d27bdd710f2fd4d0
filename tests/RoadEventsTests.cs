/*
 * Starts one road event by hand in a run without traffic and follows it frame by frame. It checks
 * the event's warning sound and widget, the path of what it spawns, what that does to placed
 * traffic cars and to the player, and the stop callback, which is counted in stops. All logged
 * text goes into one static list for the class, and Run clears it and zeroes stops before starting
 * the event. Until advances frames against game time and lets its condition record positions along
 * the way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RoadEventsTests
{
    static readonly List<string> log = new List<string>();
    static int stops;

    static RoadEventsTests()
    {
        // Subscribed once for the life of the class, so each Run must clear the list.
        Debug.logged += (kind, text) => log.Add(text);
    }

    /// <summary>
    /// A run started by a tap, without traffic and with the game's own event loop held off, in
    /// which the event of type T is started.
    /// </summary>
    static T Run<T>() where T : RoadEventManagerAbstract
    {
        TestScene.Fresh();
        Engine.Set(GamePlay.instance, "_trafficCount", 0);
        // A delay of 1000 seconds keeps the game from starting events of its own, so only the
        // event started below runs.
        Engine.Set(GamePlay.instance, "_delayBetweenRoadEvents", 1000f);
        GamePlay.instance.Restart();
        Assert.True(Scene.Click("PlayButton"));
        log.Clear();
        stops = 0;
        var manager = Object.FindObjectOfType<T>();
        manager.StartEvent(() => stops++);
        return manager;
    }

    static void Until(Func<bool> done, float seconds = 20)
    {
        // Stops at the condition or at the game-time limit, then asserts the condition; it is
        // called every frame, so it can gather data and assert along the way.
        for (float end = Time.time + seconds; !done() && Time.time < end;)
        {
            Engine.Frame();
        }
        Assert.True(done());
    }

    static float X(float lane) { return Road.instance.GetLaneOffset(lane); }

    static float PlayerZ { get { return GamePlay.playerCar.transform.position.z; } }

    static void Steer(float lane) { GamePlay.playerCar.GetComponent<CarController>().DesiredLane = lane; }

    /// <summary>
    /// Places the first traffic prefab in a lane at z; with driving false its controller is off, so
    /// it stays put until something hits it.
    /// </summary>
    static Traffic Car(float lane, float z, bool driving)
    {
        var car = Object.Instantiate(Engine.Get<List<Traffic>>(GamePlay.instance, "_trafficPrefabs")[0]);
        car.transform.position = new Vector3(0, 0, z);
        car.GetComponent<CarController>().Init(lane, 0.5f);
        car.GetComponent<CarController>().enabled = driving;
        return car;
    }

    static void Warned(string sound, string widget)
    {
        Assert.Contains("Sound: Warning" + sound, log);
        Assert.NotNull(Scene.Find(widget + "Warning"));
    }

    /// <summary>
    /// The tank's first lane, read off the two highlighted lanes of its warning.
    /// </summary>
    static int WarnedLane()
    {
        Warned("Tank", "Tank");
        var effects = Object.FindObjectsOfType<RoadLaneEffect>();
        Assert.Equal(2, effects.Length);
        float a = Mathf.Min(effects[0].transform.position.x, effects[1].transform.position.x);
        Assert.Equal(a + 4, Mathf.Max(effects[0].transform.position.x, effects[1].transform.position.x));
        // The code takes lanes as 4 units apart with lane 2 at x = 0, so highlights at x = -4 and
        // 0 give a = -4 and lane 1.
        return (int)(a / 4 + 2);
    }

    static float ShakeEnd { get { return Engine.Get<float>(GamePlay.playerCamera, "_shakeEnd"); } }

    [Fact]
    public void TankDrivesWarnedLanesKnockingTrafficAsideUntilFarBehind()
    {
        Run<TankRoadEventManager>();
        int a = WarnedLane();
        // The player moves to a lane on the far side, away from the tank's two lanes.
        Steer(a >= 2 ? 0 : 4);
        // A driving car in the tank's first lane, 150 ahead, for the tank to hit.
        var hit = Car(a, 150, true);
        TankController tank = null;
        Until(() => (tank = Object.FindObjectOfType<TankController>()) != null, 5);
        float spawned = Time.time, min = 99, max = -99;
        // The tank appears 140 ahead of the player, to one decimal place.
        Assert.Equal(PlayerZ + 140, tank.transform.position.z, 1);
        Engine.Frame();
        // It drives towards the player at 15 units per second.
        Assert.Equal(-15, tank.GetComponent<Rigidbody>().velocity.z, 3);
        Until(() =>
        {
            min = Mathf.Min(min, tank.transform.position.x);
            max = Mathf.Max(max, tank.transform.position.x);
            // The camera shakes for as long as the tank approaches the car.
            Assert.True(ShakeEnd > Time.time);
            return !hit.GetComponent<CarController>().enabled;
        }, 5);
        // The hit car is knocked towards negative x faster than 5 units per second, and the tank
        // plays one clip.
        Assert.True(hit.GetComponent<Rigidbody>().velocity.x < -5);
        Assert.Single(tank.GetComponentInChildren<AudioSource>().playedClips);
        Until(() => Time.time > spawned + 1.3f);
        // The lane highlights are gone 1.3 seconds after the tank appeared.
        Assert.Empty(Object.FindObjectsOfType<RoadLaneEffect>());
        Until(() =>
        {
            min = Mathf.Min(min, tank.transform.position.x);
            max = Mathf.Max(max, tank.transform.position.x);
            return stops > 0;
        });
        Assert.Contains("Sound: TankPassBy", log);
        // The tank sweeps between the lane positions a + 0.25 and a + 0.75.
        Assert.Equal(X(a + 0.25f), min, 1);
        Assert.Equal(X(a + 0.75f), max, 1);
        // It ends 150 to 152 behind the player and deactivated, with the run still going and one
        // stop call.
        Assert.InRange(PlayerZ - tank.transform.position.z, 150, 152);
        Assert.False(tank.gameObject.activeSelf);
        Assert.Equal(GamePlay.State.PlayingGame, GamePlay.state);
        Assert.Equal(1, stops);
    }

    [Fact]
    public void TankRunningIntoThePlayerCarEndsTheRun()
    {
        Run<TankRoadEventManager>();
        // Steering into the tank's lane ends the run within 8 seconds.
        Steer(WarnedLane());
        Until(() => GamePlay.state == GamePlay.State.GameOver, 8);
        Assert.Equal("ResultScreen", ScreenController.instance.currentScreenPrefab.name);
    }

    [Fact]
    public void GalaxyExplodesKnockingTrafficInItsRadiusAndStopsAfterIt()
    {
        Run<GalaxyRoadEventManager>();
        Warned("Galaxy", "Galaxy");
        GalaxyController galaxy = null;
        Until(() => (galaxy = Object.FindObjectOfType<GalaxyController>()) != null, 3);
        Until(() => galaxy.transform.position.z < PlayerZ - 80);
        // Traffic is placed in the outer lane on the side away from the galaxy's x.
        float lane = galaxy.transform.position.x > 0 ? 0 : 4;
        // Two parked cars, 10 and 200 units behind the galaxy, so that only the near one is within
        // the blast.
        var near = Car(lane, galaxy.transform.position.z - 10, false);
        var far = Car(lane, galaxy.transform.position.z - 200, false);
        Until(() => Scene.Find("GalaxyBoom(Clone)"), 2);
        var boom = Scene.Find("GalaxyBoom(Clone)").transform;
        // The boom's distance ahead of the player is kept to check that it moves along with the
        // player.
        float boomAt = Time.time, ahead = boom.position.z - PlayerZ;
        Assert.Contains("Sound: GalaxyExplosion", log);
        // The shake lasts at least 0.9 seconds past the explosion.
        Assert.True(ShakeEnd > Time.time + 0.9f);
        Assert.True(near.GetComponent<Rigidbody>().velocity.magnitude > 5);
        Assert.Equal(Vector3.zero, far.GetComponent<Rigidbody>().velocity);
        Assert.InRange(ahead, 10, 30);
        Engine.Run(1.6f);
        Assert.Equal(ahead, boom.position.z - PlayerZ, 1);
        Assert.Equal(0, stops);
        Until(() => stops > 0, 0.3f);
        // The event stops about 1.8 seconds after the explosion, and the boom is destroyed one
        // frame later.
        Assert.Equal(1.8f, Time.time - boomAt, 1);
        Engine.Frame();
        Assert.False(boom);
        Assert.False(galaxy.gameObject.activeSelf);
    }

    [Fact]
    public void DucksCrossAheadWhilePoolHasRoomAndArePooledBehind()
    {
        var manager = Run<DucksRoadEventManager>();
        Warned("Ducks", "Ducks");
        var seen = new HashSet<DuckController>();
        bool crossed = false;
        Until(() =>
        {
            foreach (var duck in Object.FindObjectsOfType<DuckController>())
            {
                Vector3 p = duck.transform.position;
                // Each duck is checked once, when first seen: 10 units to the side, 100 ahead and
                // facing the road centre, so forward.x has the opposite sign to x.
                if (seen.Add(duck))
                {
                    Assert.Equal(10, Mathf.Abs(p.x));
                    Assert.Equal(PlayerZ + 100, p.z, 1);
                    Assert.True(duck.transform.forward.x * p.x < -0.9f);
                    Assert.True(float.IsFinite(duck.TimeToThink));
                }
                // At least one duck has to get within 9 units of the centre, and no duck may fall
                // more than 11 behind the player.
                crossed |= Mathf.Abs(p.x) < 9;
                Assert.True(p.z > PlayerZ - 11);
            }
            return stops > 0;
        });
        Assert.True(seen.Count >= 4);
        Assert.True(crossed);
        // After the stop, no duck is left in the scene.
        Assert.Empty(Object.FindObjectsOfType<DuckController>());

        // With no room in the pool no duck appears and the event stops at once, so stops reaches
        // 2.
        GameObjectPool.capacity = 0;
        manager.StartEvent(() => stops++);
        Until(() => Object.FindObjectsOfType<DuckController>().Length > 0 || stops > 1);
        Assert.Equal(2, stops);
    }

    [Fact]
    public void PillOnlyWarns()
    {
        Run<PillRoadEventManager>();
        // The warning sound is the only thing logged, and the warning is gone by 2.1 seconds with
        // no stop call.
        Assert.Equal(new[] { "Sound: WarningPill" }, log.ToArray());
        Assert.NotNull(Scene.Find("PillWarning"));
        Engine.Run(2.1f);
        Assert.Null(Scene.Find("PillWarning"));
        Assert.Equal(0, stops);
    }

    static MagicMuffinEventAnim CollectMuffin()
    {
        var manager = Run<MagicMuffinEventManager>();
        Assert.True(manager.enabled);
        Warned("MagicMuffin", "Muffin");
        Collectible muffin = null;
        Until(() => (muffin = Object.FindObjectOfType<Collectible>()) != null, 3);
        Assert.Equal(PlayerZ + 120, muffin.transform.position.z, 1);
        // Steers into the muffin's lane, using the same 4-unit lane spacing.
        Steer(muffin.transform.position.x / 4 + 2);
        var effect = Object.FindObjectOfType<MagicMuffinEventAnim>();
        Until(() => effect.isPlaying, 6);
        Assert.False(muffin.gameObject.activeSelf);
        // Collecting the muffin starts the effect and switches the music to its mixer.
        Assert.Equal("MagicMuffinMixer", MusicManager.instance.CurrentAudioMixer.name);
        // What the effect's clip animates.
        Engine.Set(effect, "curveFactor", 0.5f);
        Engine.Set(effect, "fogColor", Color.red);
        Engine.Set(effect, "bkgOffsetY", -3f);
        // One frame carries the values into the road curve, the fog colour and the skyplane
        // offset.
        Engine.Frame();
        Assert.Equal(0.5f, RoadRenderer.instance.CurveFactor);
        Assert.Equal(Color.red, LocationRenderSettings.instance.fogColor);
        Assert.Equal(-3f, Skyplane.instance.HeightOffset);
        return effect;
    }

    static void AssertRestored()
    {
        Assert.Equal(0f, RoadRenderer.instance.CurveFactor);
        // These are the scene's values while no effect is running.
        Assert.Equal(new Color(0.6f, 0.7f, 0.8f, 1), LocationRenderSettings.instance.fogColor);
        Assert.Equal(10f, Skyplane.instance.HeightOffset);
        Assert.Null(MusicManager.instance.CurrentAudioMixer);
        Assert.Equal(1, stops);
    }

    [Fact]
    public void MuffinEffectBendsRoadAndRestoresItAtItsEnd()
    {
        var effect = CollectMuffin();
        // The effect ends by itself within 6.1 seconds, without ending the run.
        Until(() => !effect.isPlaying, 6.1f);
        AssertRestored();
        Assert.Equal(GamePlay.State.PlayingGame, GamePlay.state);
    }

    [Fact]
    public void MuffinOnlyInListedEnvironmentsAndRevertedByNewRun()
    {
        var effect = CollectMuffin();
        // Pausing ends the effect at once and restores everything.
        Assert.True(Scene.Click("PauseButton"));
        Assert.False(effect.isPlaying);
        AssertRestored();

        // Replacing the current environment settings with an empty EnvironmentSettings leaves the
        // manager disabled in the next run.
        Engine.Set(EnvironmentManager.instance, "_currentSettings", ScriptableObject.CreateInstance<EnvironmentSettings>());
        Assert.True(Scene.Click("PlayButton"));
        Assert.False(Object.FindObjectOfType<MagicMuffinEventManager>().enabled);
    }
}
