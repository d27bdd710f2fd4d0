using System;
using UnityEngine;

/// <summary>
/// The result screen's share button: a tap raises OnShareClick.
/// </summary>
public class ShareButton : MonoBehaviour
{
    public static event Action OnShareClick;

    private void OnClick()
    {
        if (OnShareClick != null)
        {
            OnShareClick();
        }
    }
}
