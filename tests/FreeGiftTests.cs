/*
 * Opens the free gift from the middle slot of the result screen after a real run, then checks when
 * its 50 donuts reach the profile, how the counter runs, what a tap does and which texture the
 * prize icon shows.
 */
using UnityEngine;
using Xunit;

public class FreeGiftTests
{
    static void OpenGift()
    {
        TestScene.Fresh();
        Result.Run();
        Assert.True(Scene.Click("MiddleSlot"));
        Assert.True(Scene.Click("GetGiftArea"));
        // The gift opens only once; a second tap is refused.
        Assert.False(Scene.Click("GetGiftArea"));
    }

    static string Count() { return Result.Text("GiftDonutsCount"); }

    [Fact]
    public void GiftPlaysThenCountsUpIntoTheProfileAndLeaves()
    {
        OpenGift();
        Scene.Wait(1.4f);
        Assert.Equal(0, PlayerProfile.instance.Donuts);
        Scene.Wait(0.2f);
        // The donuts land between 1.4 and 1.6 seconds after opening, and the gift is spent from
        // then on.
        Assert.Equal(50, PlayerProfile.instance.Donuts);
        Assert.False(PlayerFreeGift.instance.isEnableGift);
        Scene.Wait(1f);
        Assert.InRange(int.Parse(Count()), 20, 30);
        Scene.Wait(1f);
        Assert.IsType<ResultScreen>(ScreenController.instance.currentScreen);
        // With the gift spent, the middle slot offers RateUs.
        Assert.Equal(ResultScreenButton.ButtonType.RateUs, Result.Slot("Middle"));
    }

    [Fact]
    public void TapSkipsTheGiftCountsFasterAndContinuesAnInterruptedRun()
    {
        OpenGift();
        Scene.Wait(0.5f);
        // Marks the run as interrupted, so leaving the gift goes back to gameplay and clears the
        // flag.
        GamePlaySession.used = true;
        Assert.True(Scene.Click("StopGiftArea"));
        // A skip adds the donuts at once, the counter reaches 50 within a second, and a second
        // skip is refused.
        Assert.Equal(50, PlayerProfile.instance.Donuts);
        Scene.Wait(1f);
        Assert.Equal("50", Count());
        Assert.False(Scene.Click("StopGiftArea"));
        Scene.Wait(1f);
        Assert.IsType<GameplayScreen>(ScreenController.instance.currentScreen);
        Assert.False(GamePlaySession.used);
    }

    [Fact]
    public void PrizeIconShowsThePrizeTextureOrItsOwn()
    {
        TestScene.Fresh();
        PlayerProfile.instance.ChangeDonuts(200);
        Result.Run();
        var icon = Scene.Find("MiddlePrizeIcon").GetComponent<UITexture>();
        var own = icon.mainTexture;
        Assert.NotNull(own);
        var prize = new Texture2D(8, 8);
        // Engine.Set writes the private _icon field by name; null brings back the icon's own
        // texture.
        Engine.Set(PlayerPrize.instance, "_icon", prize);
        Result.Reopen();
        Assert.Same(prize, icon.mainTexture);
        Engine.Set(PlayerPrize.instance, "_icon", null);
        Result.Reopen();
        Assert.Same(own, icon.mainTexture);
    }
}
