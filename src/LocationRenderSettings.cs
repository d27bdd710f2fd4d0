using UnityEngine;

/// <summary>
/// The location's render values: the fog colour and the vertical fog colour.
/// </summary>
public class LocationRenderSettings : SingletonMonoBehaviour<LocationRenderSettings>
{
    public Color fogColor;

    public Color verticalFogColor;
}
