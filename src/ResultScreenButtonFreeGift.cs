/// <summary>
/// Result-screen option shown while the free gift is available; tapping it passes that gift to
/// FreeGiftScreen as its model and opens that screen.
/// </summary>
public class ResultScreenButtonFreeGift : ResultScreenButton {
    public override ButtonType type {
        get { return ButtonType.FreeGiftEnable; }
    }

    public override bool isEnable {
        get { return SingletonMonoBehaviour<PlayerFreeGift>.instance.isEnableGift; }
    }

    public override void OnClick() {
        FreeGiftScreen.giftModel = SingletonMonoBehaviour<PlayerFreeGift>.instance;
        SingletonMonoBehaviour<ScreenController>.instance.SelectScreen<FreeGiftScreen>();
    }

    public override void OnSkip() {
        
    }
}
