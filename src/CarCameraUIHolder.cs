using UnityEngine;

/// <summary>
/// Finds the scene's car camera UI that serves a screen.
/// </summary>
public static class CarCameraUIHolder
{
    /// <summary>
    /// Null when the scene has no active car camera UI of that type.
    /// </summary>
    public static CarCameraUI Get(CarCameraUI.ScreenType screenType)
    {
        foreach (var item in Object.FindObjectsOfType<CarCameraUI>())
        {
            if (item.screenType == screenType)
            {
                return item;
            }
        }
        return null;
    }
}
