/*
 * Refreshes a label with the profile's donut count every frame; ScreenPosition gives the widget's
 * world position.
 */
using UnityEngine;

/// <summary>
/// Shows the profile's donuts.
/// </summary>
public class WidgetDonut : MonoBehaviour
{
    [SerializeField]
    private UILabel _label;

    public Vector3 ScreenPosition
    {
        get { return transform.position; }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    private void Update()
    {
        // Rewritten every frame, so any change to the count shows without events.
        _label.text = PlayerProfile.instance.Donuts.ToString();
    }
}
