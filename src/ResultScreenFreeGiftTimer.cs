/*
 * Untappable countdown shown while the free gift is unavailable. It hands the slot to
 * FreeGiftEnable as soon as the gift becomes available again.
 */
using UnityEngine;

public class ResultScreenFreeGiftTimer : ResultScreenButton {
    [SerializeField] private UILabel timerTxt;

    public override bool isEnable {
        get { return !SingletonMonoBehaviour<PlayerFreeGift>.instance.isEnableGift; }
    }

    public override ButtonType type {
        get { return ButtonType.FreeGiftTimer; }
    }

    public override bool isClickable {
        get { return false; }
    }

    private void LateUpdate() {
        if(!isActive)
            return;
        if(!isEnable) {
            this.NotifyChangeType(ButtonType.FreeGiftEnable);
        } else {
            timerTxt.text = string.Format("in {0}", SingletonMonoBehaviour<PlayerFreeGift>.instance.ToStringTimer());
        }
    }
}
