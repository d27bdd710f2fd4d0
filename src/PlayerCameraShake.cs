/// <summary>
/// One camera shake: how strong and how long.
/// </summary>
[System.Serializable]
public class PlayerCameraShake
{
    /// <summary>
    /// Seconds the shake lasts.
    /// </summary>
    public float timeMin = 0.5f;

    /// <summary>
    /// Largest offset of the camera, in metres.
    /// </summary>
    public float amplitude = 0.2f;
}
