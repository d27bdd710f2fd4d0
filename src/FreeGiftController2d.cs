using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the gift animation; when it ends calls onFinishPlay, and once the donut count has had its
/// time calls onFinishedTween. StopAnimation cuts the animation short and leaves onFinishPlay to
/// the caller.
/// </summary>
public class FreeGiftController2d : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private float _tweenTime = 2f;

    public bool isPlaying { get; private set; }

    public void Play(int donuts, Action onFinishPlay, Action onFinishedTween)
    {
        isPlaying = true;
        _animator.SetInteger("donuts", donuts);
        _animator.SetTrigger("play");
        StartCoroutine(Playing(onFinishPlay, onFinishedTween));
    }

    private IEnumerator Playing(Action onFinishPlay, Action onFinishedTween)
    {
        while (isPlaying && _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            yield return null;
        }
        if (isPlaying)
        {
            isPlaying = false;
            onFinishPlay();
        }
        yield return new WaitForSeconds(_tweenTime);
        onFinishedTween();
    }

    public void StopAnimation()
    {
        isPlaying = false;
        _animator.SetTrigger("stop");
    }
}
