/*
 * Switches a lane highlight on and off through the Animator bool On. Show and Hide each store a
 * callback that runs when the matching private completion method is called.
 */
using System;
using UnityEngine;

public class TankRoadLaneEffectAnimationController : MonoBehaviour
{
    private const string AnimatorOnKey = "On";

    [SerializeField]
    private Animator _animator;

    private Action _onAnimationShowComplete;

    private Action _onAnimationHideComplete;

    public void Show(Action onAnimationShowCompleteMethod = null)
    {
        _onAnimationShowComplete = onAnimationShowCompleteMethod;
        _animator.SetBool(AnimatorOnKey, true);
    }

    public void Hide(Action onAnimationHideCompleteMethod = null)
    {
        _onAnimationHideComplete = onAnimationHideCompleteMethod;
        _animator.SetBool(AnimatorOnKey, false);
    }

    private void onAnimationShowComplete()
    {
        if (_onAnimationShowComplete != null)
        {
            _onAnimationShowComplete();
        }
    }

    private void onAnimationHidecomplete()
    {
        if (_onAnimationHideComplete != null)
        {
            _onAnimationHideComplete();
        }

        // Only the hide callback is cleared, so it fires at most once per Hide.
        _onAnimationHideComplete = null;
    }
}
