/*
 * Builds the result side of the scene: the reward models (free gift, reward video, quest gift,
 * rate-us, prize) with their donut amounts and intervals, then four inactive screen prefabs
 * registered through ScreenPrefab. The result screen's fields point at labels and roots for best
 * and normal results and for milestone progress. Its ResultScreenButtonManager owns three slots
 * built by Slot, each stacking one component of every result button type under a single UIButton,
 * together with the timers and counters those buttons show.
 */
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The gift, video, rating and prize models, and the result, free gift, slot machine and
    /// NoVideo screens.
    /// </summary>
    static void BuildResults()
    {
        var freeGift = Add<PlayerFreeGift>("PlayerFreeGift");
        Set(freeGift, "_donuts", 50);
        // An _intervalSeconds of 600 is 10 minutes, against 300 (5 minutes) for the reward video.
        Set(freeGift, "_intervalSeconds", 600f);
        var video = Add<PlayerRewardVideo>("PlayerRewardVideo");
        Set(video, "_donuts", 30);
        Set(video, "_intervalSeconds", 300f);
        Set(Add<PlayerQuestGift>("PlayerQuestGift"), "_donuts", 100);
        Add<PlayerRateUs>("PlayerRateUs");
        Set(Add<PlayerPrize>("PlayerPrize"), "_price", 200);

        var result = Add<ResultScreen>("ResultScreen");
        result.showWidgetGold = true;
        var t = result.transform;
        var best = Obj("BestResult", t);
        Set(result, "bestResultRoot", best);
        Set(result, "bestScoreOnBestResultLabel", Label("BestResultScore", best.transform, ""));
        Set(result, "normalResultRoot", Obj("NormalResult", t));
        Set(result, "scoreTxt", Label("ResultScore", t, ""));
        // The label keeps the text 'result.top' and gets a FormatLabel added beside it;
        // topScoreTxt holds that FormatLabel, not the UILabel.
        Set(result, "topScoreTxt", Label("TopScore", t, "result.top").gameObject.AddComponent<FormatLabel>());
        var restart = Button("RestartButton", t);
        Set(result, "restartBtn", restart);
        Set(result, "distanceCompleteAllRoot", Obj("AllMilestonesComplete", t));
        // The crossed branch holds the complete and next labels, the not-crossed branch holds the
        // name, remain and after labels, and each branch is passed as a one-element array.
        var distance = Obj("MilestoneProgress", t).transform;
        Set(result, "distanceNotCompleteRoot", distance.gameObject);
        Set(result, "distanceLabel", Label("MilestoneDistance", distance, ""));
        Set(result, "progressSprite", Add<UISprite>("MilestoneBar", distance));
        var crossed = Obj("MilestoneCrossed", distance).transform;
        var notCrossed = Obj("MilestoneNotCrossed", distance).transform;
        Set(result, "completeGO", new[] { crossed.gameObject });
        Set(result, "notCompleteGO", new[] { notCrossed.gameObject });
        Set(result, "completeLabel", Label("MilestoneOpened", crossed, "result.complete"));
        Set(result, "nextLabel", Label("MilestoneNext", crossed, "result.next"));
        Set(result, "nameLabel", Label("MilestoneName", notCrossed, ""));
        Set(result, "remainLabel", Label("MilestoneRemain", notCrossed, "result.remain"));
        Set(result, "nameNextLabel", Label("MilestoneAfter", notCrossed, ""));

        var manager = Add<ResultScreenButtonManager>("ResultButtons", t);
        Set(result, "buttonManager", manager);
        foreach (var slot in new[] { "Top", "Middle", "Bottom" })
        {
            // Slot names become lower-case field names: 'Top' fills topButton, 'Middle'
            // middleButton and 'Bottom' bottomButton.
            Set(manager, slot.ToLower() + "Button", Slot(slot, manager.transform));
        }
        // The restart animator is added to the existing RestartButton object, while the share
        // button is a new object with its own collider, ShareButton and Animator.
        Set(manager, "animatorFXRestartButton", restart.gameObject.AddComponent<Animator>());
        Set(manager, "animatorFXShareButton", Obj("ShareButton", t, typeof(BoxCollider), typeof(ShareButton), typeof(Animator)).GetComponent<Animator>());
        ScreenPrefab(result);

        var gift = Add<FreeGiftScreen>("FreeGiftScreen");
        gift.showWidgetGold = true;
        var controller = Add<FreeGiftController2d>("Gift", gift.transform);
        var giftAnim = controller.gameObject.AddComponent<Animator>();
        giftAnim.stateLength = 1.5f;
        Set(controller, "_animator", giftAnim);
        Set(gift, "giftController", controller);
        Set(gift, "touchAreaGetGift", Obj("GetGiftArea", gift.transform, typeof(BoxCollider)));
        Set(gift, "touchAreaStopAnimation", Obj("StopGiftArea", gift.transform, typeof(BoxCollider)));
        var donuts = Obj("GiftDonuts", gift.transform);
        Set(gift, "donutsRoot", donuts);
        Set(gift, "donutsSunlight", Obj("GiftSunlight", gift.transform));
        var tweener = Add<DonutsTweener>("GiftDonutsTweener", donuts.transform);
        // The donut tweener starts disabled, with its count label at '0'.
        tweener.enabled = false;
        Set(tweener, "donutsCountTxt", Label("GiftDonutsCount", tweener.transform, "0"));
        Set(gift, "donutsTweener", tweener);
        ScreenPrefab(gift);

        var slotMachine = Add<SlotMachineScreen>("SlotMachineScreen");
        slotMachine.showBackButton = true;
        ScreenPrefab(slotMachine);
        // NoVideoScreen is a plain IScreen with no subclass, holding only the back button flag and
        // one text label.
        var noVideo = Add<IScreen>("NoVideoScreen");
        noVideo.showBackButton = true;
        Label("NoVideoText", noVideo.transform, "No video now");
        ScreenPrefab(noVideo);
    }

    /// <summary>
    /// A result slot: its tap area (UIButton) holding one button of every type, its pulse animator
    /// and its background flash.
    /// </summary>
    static ResultScreenButtonContainer Slot(string slot, Transform parent)
    {
        // The container object carries both the ResultScreenButtonContainer and the Animator it is
        // given.
        var container = Obj(slot + "Container", parent, typeof(ResultScreenButtonContainer), typeof(Animator)).GetComponent<ResultScreenButtonContainer>();
        var button = Button(slot + "Slot", container.transform);
        Set(container, "button", button);
        Set(container, "animator", container.GetComponent<Animator>());
        var fx = Obj(slot + "Flash", container.transform, typeof(Animator), typeof(AnimationFinishedEvent)).GetComponent<Animator>();
        // The flash animator gets one event, sending AnimationFinished with no parameter set,
        // beside an AnimationFinishedEvent on the same object.
        fx.events.Add(new AnimatorEvent { message = "AnimationFinished" });
        Set(container, "animatorBkgFX", fx);
        var b = button.transform;
        var prize = Add<ResultScreenButtonWinPrize>(slot + "WinPrize", b);
        var icon = Obj(slot + "PrizeIcon", prize.transform, typeof(UITexture), typeof(Animator), typeof(PrizeIcon));
        // The prize icon starts with a 64 x 64 texture named PrizeIconDefault.
        icon.GetComponent<UITexture>().mainTexture = new Texture2D(64, 64) { name = "PrizeIconDefault" };
        Set(prize, "iconAnimator", icon.GetComponent<Animator>());
        // These button types get no fields set, and all are children of the one slot button b.
        Add<ResultScreenButtonQuestReward>(slot + "QuestReward", b);
        Add<ResultScreenButtonFreeGift>(slot + "FreeGift", b);
        Add<ResultScreenButtonRateUs>(slot + "RateUs", b);
        Add<ResultScreenButtonEarnVideo>(slot + "EarnVideo", b);
        var count = Add<ResultScreenButtonWinPrizeDonutCount>(slot + "PrizeDonutCount", b);
        Set(count, "donutsTxt", Label(slot + "PrizeDonutCountText", count.transform, ""));
        var giftTimer = Add<ResultScreenFreeGiftTimer>(slot + "FreeGiftTimer", b);
        Set(giftTimer, "timerTxt", Label(slot + "FreeGiftTimerText", giftTimer.transform, ""));
        var videoTimer = Add<ResultScreenButtonEarnVideoTimer>(slot + "EarnVideoTimer", b);
        // Each timer and counter has its own text child named after the slot, e.g.
        // 'TopFreeGiftTimerText'.
        Set(videoTimer, "timerTxt", Label(slot + "EarnVideoTimerText", videoTimer.transform, ""));
        return container;
    }
}
