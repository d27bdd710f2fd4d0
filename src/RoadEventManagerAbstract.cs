using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A road event: the game calls StartEvent, which shows the warning and starts the event after a
/// delay; Stop ends it once and tells the game.
/// </summary>
public abstract class RoadEventManagerAbstract : MonoBehaviour
{
    [SerializeField]
    private float _delayAfterWarning = 3;

    private bool _running;
    private Action _onStop;

    public void StartEvent(Action onStop)
    {
        _running = true;
        _onStop = onStop;
        OnWarningMessage();
        StartCoroutine(StartEventAfterDelay());
    }

    private IEnumerator StartEventAfterDelay()
    {
        yield return new WaitForSeconds(_delayAfterWarning);
        OnEventStart();
    }

    /// <summary>
    /// Does nothing when the event is not running; else ends it with its pending coroutines.
    /// </summary>
    public void Stop()
    {
        if (!_running)
        {
            return;
        }
        _running = false;
        StopAllCoroutines();
        OnEventStoped();
        _onStop();
    }

    protected abstract void OnWarningMessage();

    protected abstract void OnEventStart();

    protected abstract void OnEventStoped();
}
