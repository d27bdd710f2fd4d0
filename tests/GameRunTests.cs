/*
 * Plays real runs from the play button to a crash and checks the state changes, the scores kept in
 * the profile across a restart, which car a restart spawns and that road events never overlap.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameRunTests
{
    static PlayerProfile Profile { get { return PlayerProfile.instance; } }

    static string Current { get { return ScreenController.instance.currentScreenPrefab.name; } }

    static int PlayToCrash()
    {
        Assert.True(Scene.Click("PlayButton"));
        Assert.Equal(GamePlay.State.PlayingGame, GamePlay.state);
        Assert.Equal("GameplayScreen", Current);
        Scene.Wait(1);
        // One second of play scores between 25 and 35.
        Assert.InRange(GamePlay.score, 25, 35);
        // Waits in half-second steps, for at most 50 seconds, for the crash.
        for (int i = 0; i < 100 && GamePlay.state == GamePlay.State.PlayingGame; i++)
        {
            Scene.Wait(0.5f);
        }
        Assert.Equal(GamePlay.State.GameOver, GamePlay.state);
        Assert.Equal("ResultScreen", Current);
        return GamePlay.score;
    }

    [Fact]
    public void RunEndsInCrashAndScoresSurviveRestart()
    {
        TestScene.Fresh();
        var states = new List<GamePlay.State>();
        GamePlay.OnChangeState += states.Add;
        int first = PlayToCrash();
        GamePlay.OnChangeState -= states.Add;
        // Exactly two changes are seen: starting the run and ending it.
        Assert.Equal(new[] { GamePlay.State.PlayingGame, GamePlay.State.GameOver }, states);
        Assert.True(GamePlay.isBestResult);
        // Engine.Get reads the result screen's private scoreTxt label by field name.
        Assert.Equal(first.ToString(), Engine.Get<UILabel>(ScreenController.instance.currentScreen, "scoreTxt").text);
        Assert.Equal(first, Profile.TopScore);

        // A restart keeps the profile's totals and resets the run and its score.
        TestScene.Restart();
        Assert.Equal(first, Profile.TotalScore);
        Assert.Equal(GamePlay.State.WaitStart, GamePlay.state);
        Assert.Equal(0, GamePlay.score);
        int second = PlayToCrash();
        Assert.Equal(first + second, Profile.TotalScore);
        // A second run equal to the first is not a best result.
        Assert.Equal(second > first, GamePlay.isBestResult);
        Assert.Equal(System.Math.Max(first, second), Profile.TopScore);
    }

    [Fact]
    public void RestartTakesSelectedOrRandomUnlockedCar()
    {
        TestScene.Fresh();
        Assert.Equal("Car1(Clone)", GamePlay.playerCar.name);
        Profile.UnlockCar("Car2");
        Profile.SelectCar("Car2");
        GamePlay.instance.Restart();
        Assert.Equal("Car2(Clone)", GamePlay.playerCar.name);
        Profile.UseRandomCar(true);
        var names = new HashSet<string>();
        // With random cars on and two unlocked, 20 restarts are expected to use both.
        for (int i = 0; i < 20; i++)
        {
            GamePlay.instance.Restart();
            names.Add(GamePlay.playerCar.name);
        }
        Assert.Equal(new HashSet<string> { "Car1(Clone)", "Car2(Clone)" }, names);
    }

    [Fact]
    public void RoadEventsComeOneAtATimeWhilePlaying()
    {
        TestScene.Fresh();
        // Traffic is turned off through a private field before the Restart that rebuilds the run.
        Engine.Set(GamePlay.instance, "_trafficCount", 0);
        GamePlay.instance.Restart();
        var events = new List<RoadEventManagerAbstract>(Object.FindObjectsOfType<RoadEventManagerAbstract>());
        var started = new HashSet<RoadEventManagerAbstract>();
        Scene.Click("PlayButton");
        int most = 0;
        // Up to 6000 frames, reading each manager's private _running flag every frame.
        for (int i = 0; i < 6000 && GamePlay.state == GamePlay.State.PlayingGame; i++)
        {
            Engine.Frame();
            var running = events.FindAll(a => Engine.Get<bool>(a, "_running"));
            running.ForEach(a => started.Add(a));
            most = System.Math.Max(most, running.Count);
        }
        // At most one event runs at a time, and at least two different ones ran.
        Assert.Equal(1, most);
        Assert.True(started.Count >= 2);
        GamePlay.instance.Restart();
        // A restart stops any running event.
        Assert.DoesNotContain(events, a => Engine.Get<bool>(a, "_running"));
    }
}
