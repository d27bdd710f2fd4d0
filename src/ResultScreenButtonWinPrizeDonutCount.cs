/*
 * Untappable counter shown while there are not enough donuts for a prize. It displays how many are
 * still needed and swaps the slot to WinPrize once the total is reached.
 */
using UnityEngine;

public class ResultScreenButtonWinPrizeDonutCount : ResultScreenButton {
    [SerializeField]
    private UILabel donutsTxt;

    public override bool isEnable {
        get {
            return !PlayerPrize.isEnoughDonuts;
        }
    }

    public override ButtonType type {
        get { return ButtonType.WinPrizeDonutCount; }
    }

    public override bool isClickable {
        get { return false; }
    }

    private void LateUpdate() {
        if(!isActive)
            return;
        if(!isEnable) {
            this.NotifyChangeType(ButtonType.WinPrize);
        } else {
            donutsTxt.text = PlayerPrize.donutsNeededForPrize.ToString();
        }
    }
}
