using UnityEngine;

/// <summary>
/// Holds the environment the road currently runs through.
/// </summary>
public class EnvironmentManager : SingletonMonoBehaviour<EnvironmentManager>
{
    [SerializeField]
    private EnvironmentSettings _currentSettings;

    public EnvironmentSettings currentSettings
    {
        get { return _currentSettings; }
    }
}
