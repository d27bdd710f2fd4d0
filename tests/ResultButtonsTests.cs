/*
 * Checks which button type the top, middle and bottom result slots show for several profile
 * states, which element pulses, where each button leads, and how timer and counter slots swap back
 * once ready. The states are set through the donut, gift, video and rate models and shown by
 * reopening the result screen.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class ResultButtonsTests
{
    static string Slots() { return Result.Slot("Top") + "," + Result.Slot("Middle") + "," + Result.Slot("Bottom"); }

    [Fact]
    public void SlotsFollowTheModelsAndOnlyOneButtonPulses()
    {
        TestScene.Fresh();
        Result.Run();
        // A fresh profile leaves the top slot empty and pulses the free gift in the middle.
        Assert.Equal("None,FreeGiftEnable,RateUs", Slots());
        Assert.Equal("MiddleContainer", Result.Pulsing());

        PlayerProfile.instance.ChangeDonuts(200);
        Result.Reopen();
        // 200 donuts bring the prize into the middle and push the free gift down.
        Assert.Equal("None,WinPrize,FreeGiftEnable", Slots());

        PlayerProfile.instance.ChangeDonuts(-200);
        PlayerFreeGift.instance.Collect();
        PlayerRewardVideo.instance.Collect();
        PlayerRateUs.instance.isRated = true;
        Result.Reopen();
        // With everything collected and rated, the slots show a counter and timers; the middle
        // timer ignores taps, and the pulse passes from share to restart once share is tapped.
        Assert.Equal("None,WinPrizeDonutCount,FreeGiftTimer", Slots());
        Assert.False(Scene.Click("MiddleSlot"));
        Assert.Equal("ShareButton", Result.Pulsing());
        Assert.True(Scene.Click("ShareButton"));
        Assert.Equal("RestartButton", Result.Pulsing());
    }

    [Fact]
    public void EachButtonLeadsWhereItShould()
    {
        TestScene.Fresh();
        PlayerProfile.instance.ChangeDonuts(200);
        PlayerProfile.instance.AddScore(1000);
        Result.Run();
        // Adding 1000 to the score brings the quest reward into the middle and moves the prize to
        // the top.
        Assert.Equal("WinPrize,QuestRewardEnable,FreeGiftEnable", Slots());
        Assert.True(Scene.Click("TopSlot"));
        Assert.IsType<SlotMachineScreen>(ScreenController.instance.currentScreen);
        Result.Reopen();
        Assert.True(Scene.Click("MiddleSlot"));
        Assert.IsType<FreeGiftScreen>(ScreenController.instance.currentScreen);
        // FreeGiftScreen.giftModel tells which gift the screen was opened for.
        Assert.Same(PlayerQuestGift.instance, FreeGiftScreen.giftModel);
        Result.Reopen();
        Assert.True(Scene.Click("BottomSlot"));
        Assert.Same(PlayerFreeGift.instance, FreeGiftScreen.giftModel);

        PlayerQuestGift.instance.Collect();
        // Subtracting the whole balance leaves zero donuts.
        PlayerProfile.instance.ChangeDonuts(-PlayerProfile.instance.Donuts);
        Result.Reopen();
        Assert.Equal("FreeGiftEnable,RateUs,EarnVideo", Slots());
        Assert.True(Scene.Click("MiddleSlot"));
        // Rate us opens the store page for the app's bundle id and marks the game as rated.
        Assert.Equal("market://details?id=" + Application.bundleIdentifier, Application.lastOpenedURL);
        Assert.True(PlayerRateUs.instance.isRated);
        Assert.True(Scene.Click("BottomSlot"));
        Assert.Equal("NoVideoScreen", ScreenController.instance.currentScreenPrefab.name);
    }

    [Fact]
    public void TimersAndDonutCounterSwapBackWhenReady()
    {
        TestScene.Fresh();
        Result.RunNormal();
        // Both intervals are shortened to 0.3 seconds through private fields, so their timers run
        // out during the test.
        Engine.Set(PlayerFreeGift.instance, "_intervalSeconds", 0.3f);
        Engine.Set(PlayerRewardVideo.instance, "_intervalSeconds", 0.3f);
        PlayerFreeGift.instance.Collect();
        PlayerRewardVideo.instance.Collect();
        PlayerRateUs.instance.isRated = true;
        Result.Reopen();
        Engine.Frame();
        Assert.Equal("WinPrizeDonutCount,FreeGiftTimer,EarnVideoTimer", Slots());
        Assert.Equal("RestartButton", Result.Pulsing());
        // The counter shows the donuts still missing for the prize at 200; with 37 donuts it reads
        // 163.
        Assert.Equal((200 - PlayerProfile.instance.Donuts).ToString(), Result.Text("TopPrizeDonutCountText"));
        Assert.Equal("in 00:00", Result.Text("MiddleFreeGiftTimerText"));

        // Waits in real time, not game time, for the 0.3 second intervals to pass.
        Thread.Sleep(300);
        PlayerProfile.instance.ChangeDonuts(200);
        Engine.Frame();
        // Once ready, all three slots swap back in one frame.
        Assert.Equal("WinPrize,FreeGiftEnable,EarnVideo", Slots());
        // The swap flashes the slot's background, which hides itself when its animation ends.
        Assert.NotNull(Scene.Find("MiddleFlash"));
        Scene.Wait(0.3f);
        Assert.Null(Scene.Find("MiddleFlash"));
        Assert.True(Scene.Click("TopSlot"));
    }
}
