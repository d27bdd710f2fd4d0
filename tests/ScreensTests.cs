/*
 * Tests drive the screen controller after a fresh scene, by clicks, keys and direct calls, and
 * check which screen is current and which widgets and buttons are shown. The navigation test also
 * records every screen passed to onScreenSelect. From this it checks the back links made by Back,
 * Escape and PopScreen, and which selections raise the event.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    static ScreenController Screens { get { return ScreenController.instance; } }

    static string Current { get { return Screens.currentScreenPrefab.name; } }

    static bool Shown(string name) { return Scene.Find(name) != null; }

    [Fact]
    public void NavigationWidgetsAndBackLinks()
    {
        TestScene.Fresh();
        var selected = new List<string>();
        // The handler gets the screen instance, whose name ends in "(Clone)", while Current reads
        // the prefab name.
        Screens.onScreenSelect += s => selected.Add(s.name);
        Assert.Equal("MainScreen", Current);
        Assert.True(Shown("WidgetDonut") && Shown("WidgetQuest"));
        Assert.False(Shown("BackButton") || Shown("WidgetScore") || Shown("PauseButton"));

        Scene.Click("LanguageButton");
        Assert.Equal("ChooseLanguageScreen", Current);
        Assert.True(Shown("BackButton"));
        Assert.False(Shown("WidgetDonut"));
        Scene.Click("BackButton");
        Assert.Equal("MainScreen", Current);

        Screens.SelectScreen(ScreenType.Main);
        Screens.SelectScreen<GameplayScreen>();
        Assert.True(Shown("WidgetScore") && Shown("PauseButton") && Shown("WidgetDistance"));
        Screens.SelectScreen("CompaignMapScreen");
        // Escape returns from the map to GameplayScreen, the same way the back button returns to
        // the previous screen.
        Scene.Key(KeyCode.Escape);
        Assert.Equal("GameplayScreen", Current);
        // Gameplay was opened from Main, so popping it leads back to MainScreen.
        Screens.PopScreen();
        Assert.Equal("MainScreen", Current);
        Assert.Equal(new[] { "ChooseLanguageScreen(Clone)", "MainScreen(Clone)", "GameplayScreen(Clone)",
            "CompaignMapScreen(Clone)", "GameplayScreen(Clone)", "MainScreen(Clone)" }, selected);

        Assert.Throws<KeyNotFoundException>(() => Screens.SelectScreen("NoSuchScreen"));
    }

    [Fact]
    public void RestartKeepsScreenAndBackLinks()
    {
        TestScene.Fresh();
        Scene.Click("MapButton");
        var old = Screens.currentScreen;
        Screens.Restart();
        Engine.Frame();
        Assert.Equal("CompaignMapScreen", Current);
        // A destroyed Unity object converts to false, so this checks that Restart removed the old
        // screen instance.
        Assert.False(old);
        Assert.NotEqual(old, Screens.currentScreen);
        // Only one map screen exists after Restart, and its back link to MainScreen survives.
        Assert.Single(Object.FindObjectsOfType<CompaignMapScreen>());
        Scene.Click("BackButton");
        Assert.Equal("MainScreen", Current);
    }

    [Fact]
    public void PauseButtonRestartsRunThenMain()
    {
        TestScene.Fresh();
        Scene.Click("PlayButton");
        // A second of play is needed so the score rises above zero before pausing.
        Scene.Wait(1f);
        Assert.Equal("GameplayScreen", Current);
        Assert.True(GamePlay.score > 0);
        Scene.Click("PauseButton");
        Assert.Equal("MainScreen", Current);
        Assert.Equal(GamePlay.State.WaitStart, GamePlay.state);
        Assert.Equal(0, GamePlay.score);
    }
}
