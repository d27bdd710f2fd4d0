// Stand-in for UnityEngine's AudioClip, AudioSource, AudioMixer and AudioMixerGroup (not the engine's code):
// only what the project calls. Nothing is heard; a source is "playing" for its clip's length.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Stand-in constructor (Unity makes clips with Create or from assets).</summary>
        public AudioClip(string name = "", float length = 1f) { this.name = name; this.length = length; }

        /// <summary>Length in seconds; settable in the stand-in.</summary>
        public float length { get; set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private AudioMixerGroup m_Output;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        private bool _playing;

        /// <summary>Stand-in: every clip this source started, by Play or PlayOneShot, oldest first.</summary>
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get { return m_Output; } set { m_Output = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float time { get; set; }
        public bool isPlaying { get { return _playing && isActiveAndEnabled; } }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            time = 0;
            _playing = m_Clip != null;
            if (m_Clip != null) playedClips.Add(m_Clip);
        }

        public void Stop() { _playing = false; time = 0; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            playedClips.Add(clip);
        }

        protected internal override void EngineUpdate(float deltaTime)
        {
            if (!_playing || m_Clip == null) return;
            time += deltaTime;
            if (time < m_Clip.length) return;
            if (m_Loop && m_Clip.length > 0) time %= m_Clip.length;
            else Stop();
        }
    }
}
