/*
 * Drives one button slot on the result screen. A single shared UIButton forwards taps to whichever
 * child ResultScreenButton is current. ResultScreenButtonManager picks the child through
 * ActiveHighestPriorityButton. Children can later swap the slot through OnChangeType, which also
 * plays a one-shot background effect. That effect hides itself when its animation reports
 * finished.
 */
using System.Collections.Generic;
using TouchScript.Gestures;
using UnityEngine;

public class ResultScreenButtonContainer : MonoBehaviour {
    [SerializeField] private UIButton button;
    
    [SerializeField, Space(10)] private Animator animator;
    [SerializeField] private Animator animatorBkgFX;

    List<ResultScreenButton> _buttons;
    List<ResultScreenButton> cachedbuttons {
        get {
            // Built on first use and never refreshed; the true argument includes inactive
            // children, which matters because only one child is active at a time.
            if (_buttons == null) _buttons = new List<ResultScreenButton>(GetComponentsInChildren<ResultScreenButton>(true));
            return _buttons;
        }
    }

    ResultScreenButton _currentButton;

    public bool isClickable {
        get { return _currentButton == null ? false : _currentButton.isClickable; }
    }

    private void Start() {
        button.onClick.Add(new EventDelegate(OnButtonClick));
        animatorBkgFX.gameObject.SetActive(false);
        animatorBkgFX.GetComponent<AnimationFinishedEvent>().OnFinished += OnAnimationFinished;
    }

    private void OnAnimationFinished() {
        animatorBkgFX.gameObject.SetActive(false);
    }

    void OnButtonClick() {
        if(_currentButton == null) { 
            Debug.LogError("ResultScreenButtonContainer. current button is null!");
        } else {
            _currentButton.NotificationOnClick();
        }
    }

    /// <summary>
    /// Activates only the child whose type matches and makes it current. If no child matches, every
    /// child is hidden and the previous current button stays.
    /// </summary>
    private void SetActive(ResultScreenButton.ButtonType type) {
        button.gameObject.SetActive(true);
        Debug.LogFormat("{0}  {1} ", name, type);
        foreach(var item in cachedbuttons) {
            if(item.type == type) {
                _currentButton = item;
                // Removing before adding keeps one subscription even when the same button is
                // selected again.
                _currentButton.OnChangeType -= OnChangeButtonType;
                _currentButton.OnChangeType += OnChangeButtonType;
                // The shared collider follows the option, so timer and counter options do not take
                // taps.
                button.GetComponent<Collider>().enabled = _currentButton.isClickable;
            }
            item.SetActive(item.type == type);
        }
    }

    private void OnChangeButtonType(ResultScreenButton.ButtonType type) {
        Debug.LogWarningFormat("{0} OnChangeButtonType from {1} to {2}", name, _currentButton.type, type);
        SetActive(type);
        animatorBkgFX.gameObject.SetActive(true);
    }

    public void Hide() {
        Debug.LogWarningFormat("{0} is hided", name);
        button.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scans types from startPriority up to Last and activates the first one whose button exists
    /// and is enabled. For example, starting at QuestRewardEnable with that gift off and a free
    /// gift ready, it selects FreeGiftEnable. If none qualify, startPriority itself is activated.
    /// The return value lets the next slot start below this one.
    /// </summary>
    public ResultScreenButton.ButtonType ActiveHighestPriorityButton(ResultScreenButton.ButtonType startPriority) {
        var selectedType = startPriority;
        for(var i = (int)startPriority; i < (int)ResultScreenButton.ButtonType.Last; i++) {
            var priority = (ResultScreenButton.ButtonType) i;
            var button = cachedbuttons.Find(item => item.type == priority);
            if(button != null && button.isEnable) {
                selectedType = priority;
                break;
            }
        }
        SetActive(selectedType);
        return selectedType;
    }

    public void ActivateFXAnimation(bool activate) {
        animator.SetBool("fx", activate);
    }
}
