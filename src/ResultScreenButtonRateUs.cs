/*
 * Result-screen option shown while rating is enabled; tapping it opens the app's store page and
 * records the app as rated.
 */
using UnityEngine;

public class ResultScreenButtonRateUs : ResultScreenButton {
    public override bool isEnable {
        get { return SingletonMonoBehaviour<PlayerRateUs>.instance.isEnable;  }
    }

    public override ButtonType type {
        get { return ButtonType.RateUs; }
    }

    public override void OnClick() {
        if (Application.isEditor) {
            Debug.LogError("RateUs is not implemented in editor");
        }
        // The store page is addressed by the application's bundle identifier. In the editor the
        // call still goes ahead after the error log.
        var packageName = Application.bundleIdentifier;
        Application.OpenURL(string.Format("market://details?id={0}", packageName));
        SingletonMonoBehaviour<PlayerRateUs>.instance.isRated = true;
    }

    public override void OnSkip() {
        
    }
}
