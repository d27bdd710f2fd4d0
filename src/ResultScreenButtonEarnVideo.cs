/*
 * Result-screen option shown while a reward-video gift is available; tapping it opens the NoVideo
 * screen.
 */
using UnityEngine;

public class ResultScreenButtonEarnVideo : ResultScreenButton {

    public override bool isEnable {
        get { return SingletonMonoBehaviour<PlayerRewardVideo>.instance.isEnableGift;  }
    }

    public override ButtonType type {
        get { return ButtonType.EarnVideo; }
    }

    public override void OnClick() {
        SingletonMonoBehaviour<ScreenController>.instance.SelectScreen(ScreenType.NoVideo);
    }

    public override void OnSkip() {
        
    }

    void onShowVideo(bool result) {
        if(result) {
            SingletonMonoBehaviour<PlayerRewardVideo>.instance.Collect();
            this.NotifyChangeType(ButtonType.EarnVideoTimer);
        }
    }
}
