/*
 * Builds the remaining screens and hands every screen prefab to a new ScreenController. It relies
 * on the builders that run before it: GamePlay must exist as the play button's target, and
 * screenPrefabs must already hold the car and result screens before the controller's list is
 * copied from it. Buttons are wired through EventDelegate by method name, either to GamePlay's
 * StartGame or to the controller's SelectScreen with a screen name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The main, gameplay, language and map screens, the widgets, then the ScreenController over
    /// every area's screen prefabs.
    /// </summary>
    static void BuildScreens()
    {
        var gamePlay = UnityEngine.Object.FindObjectOfType<GamePlay>();
        var controller = Add<ScreenController>("ScreenController");

        var main = Add<MainScreen>("MainScreen");
        main.showWidgetGold = true;
        Set(main, "_screenAnimators", new[] { Anim("MainScreenAnim", main.transform) });
        Label("MainTitle", main.transform, "Endless Road");
        Button("PlayButton", main.transform).onClick.Add(new EventDelegate(gamePlay, "StartGame"));
        // Link targets are screen object names, which match the names given to Add, e.g.
        // 'CarSelectScreen' from BuildCars.
        ScreenLink("CarSelectButton", main, controller, "CarSelectScreen");
        ScreenLink("LanguageButton", main, controller, "ChooseLanguageScreen");
        ScreenLink("MapButton", main, controller, "CompaignMapScreen");
        ScreenPrefab(main);

        var gameplay = Add<GameplayScreen>("GameplayScreen");
        gameplay.showWidgetScore = gameplay.showWidgetPause = gameplay.showWidgetDistance = true;
        ScreenPrefab(gameplay);

        var language = Add<ChooseLanguageScreen>("ChooseLanguageScreen");
        language.showBackButton = true;
        Set(language, "_screenAnimators", new[] { Anim("LanguageScreenAnim", language.transform) });
        Label("LanguageTitle", language.transform, "Language");
        // The list is read as a plain IList, and its element type comes from the list's generic
        // argument, so each option is created without naming its type; true allows a non-public
        // constructor.
        var toggles = Engine.Get<IList>(language, "languageToggles");
        foreach (LocaleContainer.Lang lang in Enum.GetValues(typeof(LocaleContainer.Lang)))
        {
            var toggle = Obj(lang.ToString(), language.transform, typeof(BoxCollider), typeof(UIToggle)).GetComponent<UIToggle>();
            // All language toggles share group 1, so they act as one radio group.
            toggle.group = 1;
            var option = Activator.CreateInstance(toggles.GetType().GetGenericArguments()[0], true);
            Set(option, "toggle", toggle);
            Set(option, "language", lang);
            toggles.Add(option);
        }
        ScreenPrefab(language);

        var map = Add<CompaignMapScreen>("CompaignMapScreen");
        map.showBackButton = true;
        Label("MapTitle", map.transform, "Map");
        // One cell per milestone of Resources/Milestones.txt (5), and one past the last.
        var cells = new CompaignMapCell[6];
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i] = Add<CompaignMapCell>("MapCell" + i, map.transform);
            Set(cells[i], "_animator", cells[i].gameObject.AddComponent<Animator>());
        }
        Set(map, "cells", cells);
        Set(map, "okBtn", Button("MapOkButton", map.transform));
        ScreenPrefab(map);

        // The widgets are children of one Widgets object with an Animator, which becomes a single
        // prefab for the controller.
        var widgets = Obj("Widgets", null, typeof(Animator));
        var donut = Add<WidgetDonut>("WidgetDonut", widgets.transform);
        Set(donut, "_label", Label("DonutLabel", donut.transform, "0"));
        var score = Add<WidgetScore>("WidgetScore", widgets.transform);
        Set(score, "_label", Label("ScoreLabel", score.transform, "0"));
        Obj("BackButton", widgets.transform, typeof(BoxCollider), typeof(WidgetBackButton));
        var pause = Obj("PauseButton", widgets.transform, typeof(BoxCollider), typeof(WidgetPause), typeof(ScreenButton));
        Set(pause.GetComponent<ScreenButton>(), "screen", ScreenType.MainAndRestart);
        var distance = Add<WidgetDistance>("WidgetDistance", widgets.transform);
        Set(distance, "_progressSprite", Add<UISprite>("DistanceBar", distance.transform));
        Add<WidgetQuest>("WidgetQuest", widgets.transform);
        Prefab(widgets);

        // The controller gets a copy of screenPrefabs, so later additions to the static list do
        // not reach it; main is the initial screen.
        Set(controller, "_screens", new List<IScreen>(screenPrefabs));
        Set(controller, "_initialScreenPrefab", main);
        Set(controller, "_widgetsPrefab", widgets);
    }

    static void ScreenLink(string name, IScreen screen, ScreenController controller, string screenName)
    {
        Button(name, screen.transform).onClick.Add(new EventDelegate(controller, "SelectScreen", screenName));
    }

    /// <summary>
    /// Stored inactive, so an instance wakes only when selected.
    /// </summary>
    static void ScreenPrefab(IScreen screen)
    {
        screen.gameObject.SetActive(false);
        screenPrefabs.Add(Prefab(screen));
    }
}
