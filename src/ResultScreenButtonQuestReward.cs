/// <summary>
/// Result-screen option shown while the quest gift is available; tapping it passes that gift to
/// FreeGiftScreen as its model and opens that screen.
/// </summary>
public class ResultScreenButtonQuestReward : ResultScreenButton {
    public override ButtonType type {
        get { return ButtonType.QuestRewardEnable; }
    }

    public override bool isEnable {
        get { return SingletonMonoBehaviour<PlayerQuestGift>.instance.isEnableGift; }
    }

    public override void OnClick() {
        FreeGiftScreen.giftModel = SingletonMonoBehaviour<PlayerQuestGift>.instance;
        SingletonMonoBehaviour<ScreenController>.instance.SelectScreen<FreeGiftScreen>();
    }

    public override void OnSkip() {

    }
}
