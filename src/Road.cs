using UnityEngine;

/// <summary>
/// The road of five lanes, centred on x = 0.
/// </summary>
public class Road : SingletonMonoBehaviour<Road>
{
    public const int LaneCount = 5;

    [SerializeField]
    private float _laneWidth = 4;

    public float LaneWidth
    {
        get { return _laneWidth; }
    }

    /// <summary>
    /// The x of a lane's centre; a fractional lane lies between two, e.g. 2.5 between lanes 2 and 3.
    /// </summary>
    public float GetLaneOffset(float lane)
    {
        return (lane - (LaneCount - 1) / 2f) * _laneWidth;
    }
}
