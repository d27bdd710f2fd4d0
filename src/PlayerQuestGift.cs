using UnityEngine;

/// <summary>
/// The quest reward: ready once the profile's total distance has passed a campaign milestone whose
/// reward was not taken yet. The last rewarded milestone is kept in PlayerPrefs.
/// </summary>
public class PlayerQuestGift : SingletonMonoBehaviour<PlayerQuestGift>, IHaveGift
{
    [SerializeField]
    private int _donuts;

    private int passedLimitIndex
    {
        get { return PlayerTotalDistanceSettings.instance.GetPassedLimitIndex(PlayerProfile.instance.TotalScore); }
    }

    public bool isEnableGift
    {
        get { return passedLimitIndex > PlayerPrefs.GetInt("QuestGift", -1); }
    }

    public int donutsGift
    {
        get { return _donuts; }
    }

    public void Collect()
    {
        PlayerPrefs.SetInt("QuestGift", passedLimitIndex);
        PlayerProfile.instance.ChangeDonuts(_donuts);
    }

    /// <summary>
    /// A quest reward has no timer.
    /// </summary>
    public string ToStringTimer()
    {
        return string.Empty;
    }
}
