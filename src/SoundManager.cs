using UnityEngine;

/// <summary>
/// Plays the 2D sound effects: each effect's clip is the one named after it.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    public static bool IsSoundEnable = true;

    [SerializeField]
    private AudioSource _source;

    [SerializeField]
    private AudioClip[] _clips = new AudioClip[0];

    public void PlaySfx2D(SoundEffect effect, bool loop = false)
    {
        if (!IsSoundEnable)
        {
            return;
        }
        Debug.Log("Sound: " + effect);
        var clip = System.Array.Find(_clips, a => a.name == effect.ToString());
        if (_source && clip)
        {
            _source.PlayOneShot(clip);
        }
    }
}
