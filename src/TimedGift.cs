using System;
using UnityEngine;

/// <summary>
/// A gift that is ready again a set number of real seconds after it was collected. The ready time
/// is kept in PlayerPrefs under the gift's class name, so it runs on while the game is closed.
/// </summary>
public abstract class TimedGift<T> : SingletonMonoBehaviour<T>, IHaveGift where T : TimedGift<T>
{
    [SerializeField]
    private int _donuts;

    [SerializeField]
    private float _intervalSeconds;

    private DateTime readyTime
    {
        get { return new DateTime(long.Parse(PlayerPrefs.GetString(typeof(T).Name, "0"))); }
    }

    public bool isEnableGift
    {
        get { return DateTime.UtcNow >= readyTime; }
    }

    public int donutsGift
    {
        get { return _donuts; }
    }

    /// <summary>
    /// Adds the donuts to the profile (which saves PlayerPrefs) and restarts the timer.
    /// </summary>
    public void Collect()
    {
        PlayerPrefs.SetString(typeof(T).Name, DateTime.UtcNow.AddSeconds(_intervalSeconds).Ticks.ToString());
        PlayerProfile.instance.ChangeDonuts(_donuts);
    }

    /// <summary>
    /// The time left as "mm:ss".
    /// </summary>
    public string ToStringTimer()
    {
        var left = readyTime - DateTime.UtcNow;
        return string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
    }
}
