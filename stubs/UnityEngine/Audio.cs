// Stand-in for UnityEngine's AudioClip, AudioSource, AudioMixer and AudioMixerGroup (not the engine's code):
// only what the project calls. Nothing is heard.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Stand-in constructor (Unity makes clips with Create or from assets).</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private AudioMixerGroup m_Output;

        /// <summary>Stand-in: every clip this source started, by Play or PlayOneShot, oldest first.</summary>
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get { return m_Output; } set { m_Output = value; } }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (m_Clip != null) playedClips.Add(m_Clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            playedClips.Add(clip);
        }
    }
}
