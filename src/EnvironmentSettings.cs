using UnityEngine;

/// <summary>
/// The look of one environment (location) the road runs through.
/// </summary>
public class EnvironmentSettings : ScriptableObject
{
}
