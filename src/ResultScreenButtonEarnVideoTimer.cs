/*
 * Countdown option shown while the reward-video gift is not available. It is not tappable, and it
 * hands the slot back to EarnVideo once the gift becomes available.
 */
using UnityEngine;

public class ResultScreenButtonEarnVideoTimer : ResultScreenButton {
    [SerializeField] private UILabel timerTxt;

    public override bool isEnable {
        get { return !SingletonMonoBehaviour<PlayerRewardVideo>.instance.isEnableGift; }
    }

    public override bool isClickable {
        get { return false; }
    }

    public override ButtonType type {
        get { return ButtonType.EarnVideoTimer; }
    }

    /// <summary>
    /// Checked every frame while shown, so the swap happens without the screen being reopened.
    /// </summary>
    private void LateUpdate() {
        if(!isActive)
            return;
        if(!isEnable) {
            this.NotifyChangeType(ButtonType.EarnVideo);
        } else {
            timerTxt.text = string.Format("in {0}", SingletonMonoBehaviour<PlayerRewardVideo>.instance.ToStringTimer());
        }
    }
}
