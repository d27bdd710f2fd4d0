using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The profile, locale, milestones, sound and music. The locale comes first: the profile's
    /// Awake applies the saved language to it.
    /// </summary>
    static void BuildSettings()
    {
        Add<LocaleContainer>("LocaleContainer");
        var profile = Add<PlayerProfile>("PlayerProfile");
        Set(profile, "_startDonuts", 0);
        Set(profile, "_startCars", new List<string> { "Car1" });
        Add<PlayerTotalDistanceSettings>("PlayerTotalDistanceSettings");
        var sound = Obj("SoundManager", null, typeof(AudioSource), typeof(SoundManager));
        Set(sound.GetComponent<SoundManager>(), "_source", sound.GetComponent<AudioSource>());
        var music = Obj("MusicManager", null, typeof(AudioSource), typeof(MusicManager));
        Set(music.GetComponent<MusicManager>(), "_source", music.GetComponent<AudioSource>());
    }
}
