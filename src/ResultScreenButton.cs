/*
 * Base class for one option that can fill a result-screen button slot. Each subclass reports its
 * type, whether it is available now, and whether it reacts to taps. A container calls SetActive,
 * forwards taps through NotificationOnClick and listens to OnChangeType. A button that is hidden
 * without being tapped gets OnSkip.
 */
using System;
using UnityEngine;

public abstract class ResultScreenButton : MonoBehaviour {

    /// <summary>
    /// The declared order is the priority order that containers scan from low to high value; None
    /// and Last are the ends of that scan.
    /// </summary>
    public enum ButtonType {
        None,
        WinPrize,
        QuestRewardEnable,
        FreeGiftEnable,
        RateUs,
        EarnVideo,
        WinPrizeDonutCount,
        FreeGiftTimer,
        EarnVideoTimer,
        Last
    }

    public event Action<ButtonType> OnChangeType;

    public abstract ButtonType type { get; }

    public abstract bool isEnable { get; }

    public virtual bool isClickable {
        get { return true; }
    }

    bool _isOnClickOcurred = false;

    protected bool isActive { get; private set; }

    public void SetActive(bool active) {
        gameObject.SetActive(active);
        isActive = active;
    }

    private void OnEnable() {
        _isOnClickOcurred = false;
    }

    /// <summary>
    /// A button that is hidden without a tap during this enabled period counts as skipped. This is
    /// not reported before ScreenController finishes its first setup.
    /// </summary>
    private void OnDisable() {
        if(!_isOnClickOcurred && ScreenController.isInited)
            OnSkip();
    }

    public void NotificationOnClick() {
        _isOnClickOcurred = true;
        OnClick();
    }

    public virtual void OnSkip() {

    }

    public virtual void OnClick() {
        Debug.LogWarning(name + " onClick is not implemeneted!");
    }

    /// <summary>
    /// Asks the container to swap this slot to another type, for example a timer handing back to
    /// its gift once the gift is ready.
    /// </summary>
    protected void NotifyChangeType(ButtonType type) {
        if(OnChangeType != null)
            OnChangeType(type);
    }
}
