using System;
using UnityEngine;

/// <summary>
/// Raises OnFinished when the animation of this object sends its AnimationFinished event.
/// </summary>
public class AnimationFinishedEvent : MonoBehaviour
{
    public event Action OnFinished;

    private void AnimationFinished()
    {
        if (OnFinished != null)
        {
            OnFinished();
        }
    }
}
