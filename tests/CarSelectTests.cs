/*
 * Drives the car select screen as a player would. Fresh resets the scene and the static
 * carToSelect, Open clicks the button and runs a frame, and Scroll sets the scroll view's local
 * position as a drag would leave it. The helpers read state back by object name: label texts,
 * whether an object is active in the hierarchy, how many children of a stat bar are active, and
 * the colour tint of an item's CarRenderer. Donut balances are set through PlayerProfile before
 * opening, so each buy has a fixed outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using Xunit;

/// <summary>
/// The car select carousel, selecting, buying (with and without enough donuts), the random
/// item and the loading popup. Items: 0 random, 1 Car1 (unlocked), 2 Car2 (100), 3 Car3 (5000).
/// </summary>
public class CarSelectTests
{
    static void Open()
    {
        Scene.Click("CarSelectButton");
        Engine.Frame();
    }

    /// <summary>
    /// What a drag does: moves the scroll view so that item sits at the centre.
    /// </summary>
    static void Scroll(int item)
    {
        // Items are 200 units apart and the view moves left as the index grows, so item 3 puts it
        // at x = -600.
        Scene.Find("CarListScrollView").transform.localPosition = new Vector3(-200 * item, 0, 0);
        Engine.Frame();
    }

    static string Text(string label) { return Scene.Find(label).GetComponent<UILabel>().text; }
    /// <summary>
    /// False both when no object has that name and when it or any parent is inactive.
    /// </summary>
    static bool Shown(string name) { var go = Scene.Find(name); return go && go.activeInHierarchy; }
    static string Screen() { return ScreenController.instance.currentScreenPrefab.name; }
    static CarCameraUI.CarList List() { return CarCameraUIHolder.Get(CarCameraUI.ScreenType.CarSelectedScreen).carList; }

    static int Bar(string name)
    {
        int n = 0;
        // Counts by activeSelf, so a bar showing 3 has three active children.
        foreach (Transform t in Scene.Find(name).transform) n += t.gameObject.activeSelf ? 1 : 0;
        return n;
    }

    static Color Tint(int item) { return List().GetCarFromInstantiatedList(item).GetComponentInChildren<CarRenderer>().colorTint; }

    static void Fresh()
    {
        // carToSelect is static and outlives a test, so it is cleared along with the scene.
        CarSelectScreen.carToSelect = null;
        TestScene.Fresh();
    }

    [Fact]
    public void CarouselShowsTheCentredItem()
    {
        Fresh();
        Open();
        Assert.Equal("CarSelectScreen", Screen());
        // Only the random item is a clone; the cars keep their own names.
        Assert.Equal(new[] { "RandomCar(Clone)", "Car1", "Car2", "Car3" }, new[] { 0, 1, 2, 3 }.Select(i => List().GetCarFromInstantiatedList(i).name));
        // CarIndex reads 1/3 here and still 1/3 with Car3 centred below; the buying test sees 2/3
        // once Car2 is unlocked.
        Assert.Equal(new[] { "Runner", "1/3", "0" }, new[] { Text("CarName"), Text("CarIndex"), Text("CarPrice") });
        Assert.Equal(new[] { 3, 4, 5, 1 }, new[] { Bar("speed"), Bar("hp"), Bar("agility"), Bar("rarity") });
        Assert.True(Shown("SelectCarButton") && !Shown("BuyCarButton") && !Shown("RandomCarButton"));

        Scroll(3);
        Assert.Equal(new[] { "Rocket", "1/3", "5000" }, new[] { Text("CarName"), Text("CarIndex"), Text("CarPrice") });
        Assert.Equal(new[] { 9, 5, 8, 9 }, new[] { Bar("speed"), Bar("hp"), Bar("agility"), Bar("rarity") });
        Assert.True(!Shown("SelectCarButton") && Shown("BuyCarButton"));
        // Locked cars are tinted cyan and the unlocked Car1 white; Car2 is checked while Car3 is
        // centred, so the tint follows the lock, not the centring.
        Assert.Equal(new Color(0, 1, 1, 1), Tint(3));
        Assert.Equal(new Color(0, 1, 1, 1), Tint(2));
        Assert.Equal(Color.white, Tint(1));

        Scroll(0);
        // The random item shows an empty price and hides the stat indicators and the select
        // button.
        Assert.Equal(new[] { "Random car", "" }, new[] { Text("CarName"), Text("CarPrice") });
        Assert.True(Shown("RandomCarButton") && !Shown("Indicators") && !Shown("SelectCarButton"));
        // A tap on the random item leaves Car1 selected and the screen open.
        Scene.Click("CarButton");
        Assert.Equal("Car1", PlayerProfile.instance.SelectedCar);
        Assert.Equal("CarSelectScreen", Screen());
    }

    [Fact]
    public void BuyingWithEnoughDonutsUnlocksThenSelectStartsANewRunWithIt()
    {
        Fresh();
        // 150 donuts against Car2's price of 100 leaves the 50 checked below.
        PlayerProfile.instance.ChangeDonuts(150);
        Open();
        Scroll(2);
        Assert.True(Scene.Click("CarButton"));
        Assert.Equal(50, PlayerProfile.instance.Donuts);
        Assert.False(PlayerProfile.instance.IsCarLocked("Car2"));
        Assert.Equal("2/3", Text("CarIndex"));
        // While the buy popup is up, dragging is off and only the bought car is shown.
        Assert.True(Shown("BuyPopupCollider") && !Shown("CarListDrag"));
        Assert.True(Scene.Find("BuyCarAnimator").GetComponent<Animator>().GetBool("buy"));
        Assert.True(Shown("Car2") && !Shown("Car1") && !Shown("Car3"));

        Assert.True(Scene.Click("BuyPopupCollider"));
        Assert.False(Shown("BuyPopupCollider") || Scene.Find("BuyCarAnimator").GetComponent<Animator>().GetBool("buy"));
        // The other cars and the drag come back between 0.2 and 0.35 seconds after the popup
        // closes.
        Scene.Wait(0.2f);
        Assert.False(Shown("Car1") || Shown("CarListDrag"));
        Scene.Wait(0.15f);
        Assert.True(Shown("Car1") && Shown("Car3") && Shown("CarListDrag"));

        Assert.True(Scene.Click("SelectCarButton"));
        Assert.Equal("Car2", PlayerProfile.instance.SelectedCar);
        // Selecting an owned car leaves for the main screen with a new run waiting to start in
        // that car.
        Assert.Equal("MainScreen", Screen());
        Assert.Equal(GamePlay.State.WaitStart, GamePlay.state);
        Assert.Equal("Car2(Clone)", GamePlay.playerCar.name);
    }

    [Fact]
    public void LockPopupBlocksBackUntilClosedByATapOrEscape()
    {
        Fresh();
        // One donut short of Car2's price, so the tap opens the lock popup and takes nothing.
        PlayerProfile.instance.ChangeDonuts(99);
        Open();
        Scroll(2);
        Assert.True(Scene.Click("BuyCarButton"));
        Assert.Equal(99, PlayerProfile.instance.Donuts);
        Assert.True(PlayerProfile.instance.IsCarLocked("Car2"));
        Assert.True(Shown("LockPopupCollider"));
        // The back button is found by its component, and its object name is kept for clicking it
        // again at the end.
        var back = Object.FindObjectOfType<WidgetBackButton>().name;
        Assert.True(Scene.Click(back));
        // Back does nothing while the lock popup is open.
        Assert.Equal("CarSelectScreen", Screen());

        Assert.True(Scene.Click("LockPopupCollider"));
        Scene.Wait(0.3f);
        Assert.False(Shown("LockPopupCollider"));

        Scene.Click("BuyCarButton");
        // Escape closes the popup as a tap does, again without leaving the screen.
        Scene.Key(KeyCode.Escape);
        Assert.Equal("CarSelectScreen", Screen());
        Scene.Wait(0.3f);
        Assert.False(Shown("LockPopupCollider"));
        Assert.True(Scene.Click(back));
        Assert.Equal("MainScreen", Screen());
    }

    [Fact]
    public void RandomItemMakesTheProfileUseARandomCarAndIsCentredOnReturnAndNextStart()
    {
        Fresh();
        Open();
        Scroll(0);
        Assert.True(Scene.Click("RandomCarButton"));
        Assert.True(PlayerProfile.instance.useRandomCar);
        Assert.Equal("MainScreen", Screen());
        Assert.Equal("Car1(Clone)", GamePlay.playerCar.name);

        var sounds = new List<string>();
        // Every logged text is collected until the handler is removed after the second opening.
        Action<string, string> log = (kind, text) => sounds.Add(text);
        Debug.logged += log;
        Open();
        // Reopening keeps the four items rather than adding to them, and centres the random item
        // again.
        Assert.Equal(4, List().instantiatedListCount);
        Assert.Equal("Random car", Text("CarName"));

        // Clearing the static before the restart leaves the saved profile as the only source for
        // centring the random item on the next opening.
        CarSelectScreen.carToSelect = null;
        TestScene.Restart();
        Open();
        Debug.logged -= log;
        Assert.Equal("Random car", Text("CarName"));
        // Neither opening logs a scroll sound, so being centred on open is not played as a scroll.
        Assert.DoesNotContain("Sound: MenuCarScroll", sounds);
    }

    [Fact]
    public void LoadingPopupShowsAndHidesWithItsCallbacks()
    {
        Fresh();
        Open();
        var loading = Object.FindObjectOfType<CarSelectLoading>();
        var camera = loading.GetComponent<Camera>();
        var calls = new List<string>();
        loading.Show(() => calls.Add("shown"));
        // Show turns the camera and the collider on at once but calls back only after its
        // transition, within 0.3 seconds.
        Assert.True(camera.enabled && Shown("LoadingPopupCollider"));
        Assert.Empty(calls);
        Scene.Wait(0.3f);
        Assert.Equal(new[] { "shown" }, calls);

        loading.Hide(() => calls.Add("hidden"));
        Engine.Frame();
        // Hide keeps both on until its callback has run, and then both are off.
        Assert.True(camera.enabled && Shown("LoadingPopupCollider"));
        Scene.Wait(0.3f);
        Assert.Equal(new[] { "shown", "hidden" }, calls);
        Assert.False(camera.enabled || Shown("LoadingPopupCollider"));
    }
}
