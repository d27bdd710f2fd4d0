using UnityEngine;

/// <summary>
/// A tap or Escape goes back to the previous screen while input is enabled.
/// </summary>
public class WidgetBackButton : MonoBehaviour
{
    public bool enableInput = true;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    private void OnClick()
    {
        Back();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    private void Back()
    {
        if (enableInput)
        {
            ScreenController.instance.PopScreen();
        }
    }
}
