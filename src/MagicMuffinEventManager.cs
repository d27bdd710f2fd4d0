/*
 * Runs the magic muffin event. A collectible muffin is placed in a random lane ahead of the
 * player, and collecting it starts the MagicMuffinEventAnim effect and swaps the music mixer. The
 * animation's end callback is set to Stop, so the event ends when the effect does. Stopping
 * removes the muffin, halts the effect and clears the mixer. The component is enabled only while
 * the game is playing in a listed environment.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Audio;

public class MagicMuffinEventManager : RoadEventManagerAbstract
{
    [SerializeField]
    private Collectible muffinPrefab;

    [SerializeField]
    private MagicMuffinEventAnim effectAnim;

    [SerializeField]
    private AudioMixerGroup audioMixer;

    private Collectible muffin;
    private Coroutine muffinCheck;

    [SerializeField]
    private List<EnvironmentSettings> avaibleEnvironmentSettings = new List<EnvironmentSettings>();

    [SerializeField]
    private ObscuredFloat spawnMuffinDistance = 250;

    private void Start()
    {
        GamePlay.OnChangeState += OnChangeState;
    }

    private void OnDestroy()
    {
        GamePlay.OnChangeState -= OnChangeState;
    }
    
    private void OnChangeState(GamePlay.State state)
    {
        // This is re-evaluated on every state change, so leaving play disables the manager.
        // Entering WaitStart or PlayingGame also cancels a leftover effect, which restores the
        // render settings.
        enabled = (state == GamePlay.State.PlayingGame) && avaibleEnvironmentSettings.Contains(SingletonMonoBehaviour<EnvironmentManager>.instance.currentSettings);
        if(state == GamePlay.State.WaitStart || state == GamePlay.State.PlayingGame)
        {
            if (effectAnim.isPlaying)
            {
                effectAnim.Stop();
            }
        }
    }

    protected override void OnWarningMessage()
    {
        SingletonMonoBehaviour<SoundManager>.instance.PlaySfx2D(SoundEffect.WarningMagicMuffin, false);
        WidgetWarning.Show(WidgetWarningType.Muffin);
    }

    protected override void OnEventStart()
    {
        muffin = GameObjectPool.Create(muffinPrefab);

        // The upper bound is exclusive, so any of the Road.LaneCount lanes can be picked.
        int lineIndex = Random.Range(0, Road.LaneCount);

        float posX = SingletonMonoBehaviour<Road>.instance.GetLaneOffset(lineIndex);
        float playerZ = GamePlay.playerCar.transform.position.z;

        float posZ = playerZ + spawnMuffinDistance;

        muffin.PlaceOnGround(posX, posZ);

        muffin.OnCollect += StartEffect;

        muffinCheck = StartCoroutine(MuffinCheck());
    }

    private void DestroyMuffin()
    {
        // Each handle is set to null after use, so a second call does nothing.
        if(muffinCheck != null)
        {
            StopCoroutine(muffinCheck);
            muffinCheck = null;
        }

        if(muffin)
        {
            GameObjectPool.Destroy(muffin);
            muffin = null;
        }
    }

    private IEnumerator MuffinCheck()
    {
        // Waits while the muffin still exists and is ahead of the camera.
        while(muffin && (muffin.transform.position.z > GamePlay.playerCamera.transform.position.z))
        {
            yield return null;
        }
    }

	protected override void OnEventStoped ()
	{
        DestroyMuffin();
        if (effectAnim.isPlaying)
        {
            effectAnim.Stop();
        }
        if(SingletonMonoBehaviour<MusicManager>.instance)
        {
            SingletonMonoBehaviour<MusicManager>.instance.CurrentAudioMixer = null;
        }
	}

    private void StartEffect()
    {
        DestroyMuffin();

        effectAnim.Play();
        // Ends the event when the animation finishes or is stopped.
        effectAnim.onEndAnimation = Stop;

        if (SingletonMonoBehaviour<MusicManager>.instance)
        {
            SingletonMonoBehaviour<MusicManager>.instance.CurrentAudioMixer = audioMixer;
        }
    }
}
