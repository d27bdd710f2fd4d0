using UnityEngine;

/// <summary>
/// The quest widget, left on whatever the screen.
/// </summary>
public class WidgetQuest : MonoBehaviour
{
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
