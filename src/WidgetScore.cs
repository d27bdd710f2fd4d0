/*
 * Copies the static GamePlay.score into the label each frame; SetActive hides the widget and halts
 * that updating.
 */
using UnityEngine;

/// <summary>
/// Shows the run's score.
/// </summary>
public class WidgetScore : MonoBehaviour
{
    [SerializeField]
    private UILabel _label;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    private void Update()
    {
        _label.text = GamePlay.score.ToString();
    }
}
