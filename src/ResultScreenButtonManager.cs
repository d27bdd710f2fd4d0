/*
 * Fills the three result-screen slots in priority order and chooses one element to highlight. Each
 * lower slot starts its search one type after the type the slot above chose. Only the first
 * tappable slot from the top gets the highlight effect. When no slot is tappable, the highlight
 * goes to share or restart, and a share click moves it on.
 */
using TouchScript.Gestures;
using UnityEngine;

public class ResultScreenButtonManager : MonoBehaviour {
    [SerializeField] private ResultScreenButtonContainer topButton;
    [SerializeField] private ResultScreenButtonContainer middleButton;
    [SerializeField] private ResultScreenButtonContainer bottomButton;

    [SerializeField, Space(5)] private Animator animatorFXShareButton;
    [SerializeField] private Animator animatorFXRestartButton;
    
    bool topFx, middleFX, bottomFX, allContainersInactive, shareBtnFX;

    public void ActivateTopButton(bool showTop) {

        var priority = ResultScreenButton.ButtonType.None;

        // With the top slot hidden, priority stays None, so the middle slot starts its search at
        // WinPrize.
        if(showTop)
            priority = topButton.ActiveHighestPriorityButton(priority + 1);
        else
            topButton.Hide();

        // For example, if the top slot settles on RateUs, the middle slot searches from EarnVideo,
        // and the bottom slot searches from whatever comes after the middle's choice.
        var middlePriority = middleButton.ActiveHighestPriorityButton(priority + 1);
        bottomButton.ActiveHighestPriorityButton(middlePriority + 1);
      
        topFx = topButton.isClickable;
        middleFX = !topFx && middleButton.isClickable;
        bottomFX = !topFx && !middleFX && bottomButton.isClickable;

        topButton.ActivateFXAnimation(topFx);
        middleButton.ActivateFXAnimation(middleFX);
        bottomButton.ActivateFXAnimation(bottomFX);

        allContainersInactive = !topFx && !middleFX && !bottomFX;

        // Share is highlighted only on a best result with nothing tappable; restart takes the
        // highlight when nothing is tappable and the top slot is shown.
        var shareAnimActive = allContainersInactive && !showTop ;

        animatorFXShareButton.SetBool("onselect", shareAnimActive);
        animatorFXRestartButton.SetBool("onselect", !shareAnimActive && allContainersInactive);
    }

    /// <summary>
    /// After sharing, the glow leaves share and moves to restart when no slot was highlighted.
    /// </summary>
    void OnShareClick() {
        animatorFXShareButton.SetBool("onselect", false);
        animatorFXRestartButton.SetBool("onselect", allContainersInactive);
    }
    
    /// <summary>
    /// The static event is subscribed only while enabled, so a disabled manager does not keep
    /// receiving share clicks.
    /// </summary>
    private void OnEnable() {
        ShareButton.OnShareClick += OnShareClick;
    }

    private void OnDisable() {
        ShareButton.OnShareClick -= OnShareClick;
    }
}
