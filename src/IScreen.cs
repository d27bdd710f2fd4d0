/*
 * Base for every screen, holding public flags for which shared widgets to show and animators set
 * in the inspector. Activate shows the object and then calls an overridable hook, and Deactivate
 * only hides it.
 */
using UnityEngine;

/// <summary>
/// Base of every screen: the widget flags ScreenController reads, and activation.
/// </summary>
public class IScreen : MonoBehaviour
{
    public bool showWidgetGold;
    public bool showWidgetScore;
    public bool showWidgetPause;
    public bool showWidgetDistance;
    public bool showBackButton;

    [SerializeField]
    private Animator[] _screenAnimators = new Animator[0];

    public Animator[] screenAnimators
    {
        get { return _screenAnimators; }
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        // Called after SetActive, so an override runs with the screen already active.
        OnActivateStart();
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnActivateStart()
    {
    }
}
