using UnityEngine;

/// <summary>
/// The sky background behind the road; HeightOffset raises or lowers it.
/// </summary>
public class Skyplane : SingletonMonoBehaviour<Skyplane>
{
    [SerializeField]
    private float _heightOffset;

    public float HeightOffset
    {
        get { return _heightOffset; }
        set { _heightOffset = value; }
    }
}
