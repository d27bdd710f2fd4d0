/*
 * Plays an Animation that temporarily changes the road curve, both fog colours and the skyplane
 * height, then restores them. Play saves the current values, seeds the serialized fields with them
 * and rewinds the clip. UpdateCoroutine copies those fields into the singletons every frame while
 * the clip plays, so the clip can key them. Stop writes the saved values back and fires
 * onEndAnimation, whether the clip ended on its own or was stopped.
 */
using UnityEngine;
using System.Collections;
using System;

public class MagicMuffinEventAnim : MonoBehaviour
{
    public bool isPlaying { get; private set; }
	
	[SerializeField]
	private Animation animation;
    [HideInInspector, SerializeField]
    private float curveFactor;
    [HideInInspector, SerializeField]
	private Color fogColor;
    [HideInInspector, SerializeField]
	private Color verticalFogColor;
    [SerializeField, HideInInspector]
    private float bkgOffsetY;

    /// <summary>
    /// Values captured by Play and written back by Stop.
    /// </summary>
    private float saveCurveFactor;
    private Color saveFogColor;
    private Color saveVerticalFogColor;
    private float saveBkgOffsetY;

    private Coroutine updateValues;

	public Action onEndAnimation;

    public void Play()
    {
        // Any running effect is restored first, so the snapshot below reads the real settings
        // rather than animated ones.
        Stop();

        saveCurveFactor = SingletonMonoBehaviour<RoadRenderer>.instance.CurveFactor;
        saveFogColor = SingletonMonoBehaviour<LocationRenderSettings>.instance.fogColor;
        saveVerticalFogColor = SingletonMonoBehaviour<LocationRenderSettings>.instance.verticalFogColor;
        saveBkgOffsetY = SingletonMonoBehaviour<Skyplane>.instance.HeightOffset;

        // Starting from the current values keeps any property the clip does not key unchanged.
        curveFactor = saveCurveFactor;
        fogColor = saveFogColor;
        verticalFogColor = saveVerticalFogColor;
        bkgOffsetY = saveBkgOffsetY;

        animation.Play();
        // Every state is rewound so a replay starts from the beginning.
        foreach(AnimationState state in animation)
        {
            state.time = 0;
        }

        isPlaying = true;

        updateValues = StartCoroutine(UpdateCoroutine());
    }

    public void Stop()
    {
        // The restore and the callback run once per Play. A repeated Stop only halts the
        // coroutine.
        if(isPlaying)
        {
            isPlaying = false;

            SingletonMonoBehaviour<RoadRenderer>.instance.CurveFactor = saveCurveFactor;
            SingletonMonoBehaviour<LocationRenderSettings>.instance.fogColor = saveFogColor;
            SingletonMonoBehaviour<LocationRenderSettings>.instance.verticalFogColor = saveVerticalFogColor;
            SingletonMonoBehaviour<Skyplane>.instance.HeightOffset = saveBkgOffsetY;

            if(onEndAnimation != null)
            {
                onEndAnimation();
            }
        }
        if(updateValues != null)
        {
            StopCoroutine(updateValues);
        }
    }

    private IEnumerator UpdateCoroutine()
    {
        while(animation.isPlaying)
        {
            SingletonMonoBehaviour<RoadRenderer>.instance.CurveFactor = curveFactor;
            SingletonMonoBehaviour<LocationRenderSettings>.instance.fogColor = fogColor;
            SingletonMonoBehaviour<LocationRenderSettings>.instance.verticalFogColor = verticalFogColor;
            SingletonMonoBehaviour<Skyplane>.instance.HeightOffset = bkgOffsetY;

            yield return null;
        }

        // Reached when the clip ends, which restores the settings and notifies the listener.
        Stop();
    }

    private void PlaySoundStart()
    {
        // The singleton is checked first, so a missing SoundManager means no sound instead of a
        // null reference.
        if (SingletonMonoBehaviour<SoundManager>.instance)
        {
            SingletonMonoBehaviour<SoundManager>.instance.PlaySfx2D(SoundEffect.MagicMuffinStart, false);
        }
    }

    private void PlaySoundStop()
    {
        if (SingletonMonoBehaviour<SoundManager>.instance)
        {
            SingletonMonoBehaviour<SoundManager>.instance.PlaySfx2D(SoundEffect.MagicMuffinStop, false);
        }
    }
}
