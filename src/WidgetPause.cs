using UnityEngine;

/// <summary>
/// The pause button shown during a run.
/// </summary>
public class WidgetPause : MonoBehaviour
{
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
