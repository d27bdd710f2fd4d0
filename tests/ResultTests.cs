/*
 * Result drives real runs to the result screen and reads back its slots, pulsing animators and
 * labels. ResultTests uses it to check the best and normal result panels, their menu sounds, the
 * restart timing and the milestone panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Type = ResultScreenButton.ButtonType;

/// <summary>
/// Real runs to the result screen, and what the result tests read from it.
/// </summary>
public static class Result
{
    public static void Run()
    {
        Assert.True(Scene.Click("PlayButton"));
        // Up to 10000 frames until the run is over, then one more so that the result screen is
        // current.
        for (int i = 0; i < 10000 && GamePlay.state != GamePlay.State.GameOver; i++) Engine.Frame();
        Engine.Frame();
        Assert.IsType<ResultScreen>(ScreenController.instance.currentScreen);
    }

    public static void Restart()
    {
        Assert.True(Scene.Click("RestartButton"));
        // 0.3 seconds covers the restart transition, which the first test shows lands between 0.26
        // and 0.3 seconds.
        Scene.Wait(0.3f);
    }

    /// <summary>Real runs until one does not beat the top score.</summary>
    public static void RunNormal()
    {
        // Runs once, then restarts and runs again for as long as the last run was a best result,
        // with no cap.
        for (Run(); GamePlay.isBestResult; Run()) Restart();
    }

    /// <summary>The result screen opened anew.</summary>
    public static void Reopen()
    {
        // Going through MainScreen makes the result screen open again rather than stay as it was.
        ScreenController.instance.SelectScreen<MainScreen>();
        ScreenController.instance.SelectScreen<ResultScreen>();
    }

    public static Type Slot(string slot)
    {
        var go = Scene.Find(slot + "Slot");
        // A missing slot object reads as None.
        return go ? go.GetComponentInChildren<ResultScreenButton>().type : Type.None;
    }

    /// <summary>Which of the slots, share and restart buttons pulse.</summary>
    public static string Pulsing()
    {
        var on = new List<string>();
        foreach (var n in new[] { "TopContainer", "MiddleContainer", "BottomContainer", "ShareButton", "RestartButton" })
            if (Scene.Find(n).GetComponent<Animator>().GetBool(n.EndsWith("Button") ? "onselect" : "fx")) on.Add(n);
        return string.Join(",", on);
    }

    public static string Text(string name) { return Scene.Find(name).GetComponent<UILabel>().text; }
}

public class ResultTests
{
    [Fact]
    public void BestThenNormalResultAndRestart()
    {
        TestScene.Fresh();
        var sounds = new List<string>();
        // Only menu sounds are collected.
        System.Action<string, string> log = (kind, text) => { if (text.StartsWith("Sound: Menu")) sounds.Add(text); };
        Debug.logged += log;
        Result.Run();
        int top = GamePlay.score;
        Assert.True(GamePlay.isBestResult && Scene.Find("BestResult") && !Scene.Find("NormalResult"));
        // A best result plays these two menu sounds, in this order.
        Assert.Equal(new[] { "Sound: MenuNewBestAppear", "Sound: MenuClickShare" }, sounds);
        Assert.Equal(top.ToString(), Result.Text("BestResultScore"));
        Assert.Equal(Type.None, Result.Slot("Top"));

        Scene.Click("RestartButton");
        Scene.Wait(0.26f);
        Assert.IsType<ResultScreen>(ScreenController.instance.currentScreen);
        Scene.Wait(0.04f);
        Assert.IsType<MainScreen>(ScreenController.instance.currentScreen);
        Assert.Equal(GamePlay.State.WaitStart, GamePlay.state);

        // Up to nine more runs to reach one that is not a best result.
        for (int i = 0; i < 9; i++)
        {
            sounds.Clear();
            Result.Run();
            if (!GamePlay.isBestResult) break;
            Result.Restart();
        }
        top = PlayerProfile.instance.TopScore;
        Assert.True(GamePlay.score <= top && !Scene.Find("BestResult") && Scene.Find("NormalResult"));
        // A normal result plays no menu sound.
        Assert.Empty(sounds);
        Assert.Equal(GamePlay.score.ToString(), Result.Text("ResultScore"));
        Assert.Equal("Best: " + top, Result.Text("TopScore"));
        Assert.NotEqual(Type.None, Result.Slot("Top"));
        Debug.logged -= log;
    }

    [Fact]
    public void MilestoneNotCrossedCrossedAndAllComplete()
    {
        TestScene.Fresh();
        Result.Run();
        int total = PlayerProfile.instance.TotalScore;
        Assert.True(Scene.Find("MilestoneNotCrossed") && !Scene.Find("MilestoneCrossed"));
        // The first milestone is at 1000; a total of 180 reads "180/1000" and "820 m to go".
        Assert.Equal(total + "/1000", Result.Text("MilestoneDistance"));
        Assert.Equal((1000 - total) + " m to go", Result.Text("MilestoneRemain"));
        Assert.Equal("Village", Result.Text("MilestoneName"));
        Assert.Equal("Farm", Result.Text("MilestoneAfter"));
        Assert.Equal(WidgetDistance.progress, Scene.Find("MilestoneBar").GetComponent<UISprite>().fillAmount);

        Result.Restart();
        // Brings the total to one short of 1000, so the next run's score crosses it.
        PlayerProfile.instance.AddScore(1000 - total - 1);
        Result.Run();
        Assert.True(Scene.Find("MilestoneCrossed") && !Scene.Find("MilestoneNotCrossed"));
        Assert.Equal("Opened: Farm", Result.Text("MilestoneOpened"));
        Assert.Equal("Next: Forest", Result.Text("MilestoneNext"));
        // The next milestone is at 3000, and the bar shows the crossing as full.
        Assert.Equal(PlayerProfile.instance.TotalScore + "/3000", Result.Text("MilestoneDistance"));
        Assert.Equal(1f, Scene.Find("MilestoneBar").GetComponent<UISprite>().fillAmount);

        Result.Restart();
        // 20000 more completes every milestone and hides the progress.
        PlayerProfile.instance.AddScore(20000);
        Result.Run();
        Assert.True(Scene.Find("AllMilestonesComplete") && !Scene.Find("MilestoneProgress"));
    }
}
