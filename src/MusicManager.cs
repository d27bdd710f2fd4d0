using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the music; CurrentAudioMixer routes it through a mixer group, null for the default one.
/// </summary>
public class MusicManager : SingletonMonoBehaviour<MusicManager>
{
    [SerializeField]
    private AudioSource _source;

    [SerializeField]
    private AudioMixerGroup _defaultMixer;

    private AudioMixerGroup _currentMixer;

    public AudioMixerGroup CurrentAudioMixer
    {
        get { return _currentMixer; }
        set
        {
            _currentMixer = value;
            _source.outputAudioMixerGroup = value ? value : _defaultMixer;
        }
    }
}
