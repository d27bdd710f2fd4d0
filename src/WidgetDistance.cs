using UnityEngine;

/// <summary>
/// Shows how much of the current total-distance milestone is driven.
/// </summary>
public class WidgetDistance : MonoBehaviour
{
    [SerializeField]
    private UISprite _progressSprite;

    /// <summary>
    /// The profile's total over the distance of the milestone driven toward; 1 once all are passed.
    /// </summary>
    public static float progress
    {
        get
        {
            var settings = PlayerTotalDistanceSettings.instance;
            int total = PlayerProfile.instance.TotalScore;
            return settings.isAllComplete(total) ? 1f : (float)total / settings.GetLimitByDistance(total);
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    private void Update()
    {
        _progressSprite.fillAmount = progress;
    }
}
