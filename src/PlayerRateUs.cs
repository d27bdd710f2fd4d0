using UnityEngine;

/// <summary>
/// Whether the player has opened the store page to rate the game; kept in PlayerPrefs.
/// </summary>
public class PlayerRateUs : SingletonMonoBehaviour<PlayerRateUs>
{
    public bool isRated
    {
        get { return PlayerPrefs.GetInt("Rated", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("Rated", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool isEnable
    {
        get { return !isRated; }
    }
}
