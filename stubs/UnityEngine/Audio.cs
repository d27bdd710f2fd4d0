// Stand-in for UnityEngine's AudioClip, AudioSource and AudioMixerGroup (not the engine's code):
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
        [SerializeField] private AudioClip _clip;
        [SerializeField] private AudioMixerGroup _output;

        /// <summary>Stand-in: every clip this source started, by Play or PlayOneShot, oldest first.</summary>
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public AudioClip clip { get { return _clip; } set { _clip = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get { return _output; } set { _output = value; } }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            if (_clip != null) playedClips.Add(_clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!isActiveAndEnabled) return;
            if (clip == null) return;
            playedClips.Add(clip);
        }
    }
}
