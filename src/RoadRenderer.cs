using UnityEngine;

/// <summary>
/// Draws the road: CurveFactor bends it, and lane effects are laid along single lanes.
/// </summary>
public class RoadRenderer : SingletonMonoBehaviour<RoadRenderer>
{
    /// <summary>
    /// One slot per road lane, five in all.
    /// </summary>
    private readonly RoadLaneEffect[] _laneEffects = new RoadLaneEffect[Road.LaneCount];

    [SerializeField]
    private float _curveFactor;

    public float CurveFactor
    {
        get { return _curveFactor; }
        set { _curveFactor = value; }
    }

    public void ActivateLaneEffect(int lane, RoadLaneEffect effect)
    {
        _laneEffects[lane] = effect;
        effect.transform.parent = transform;
        effect.transform.localPosition = new Vector3(SingletonMonoBehaviour<Road>.instance.GetLaneOffset(lane), 0, 0);
    }

    /// <summary>
    /// Returns the lane's effect to its pool.
    /// </summary>
    public void DeactivateLaneEffect(int lane)
    {
        GameObjectPool.Destroy(_laneEffects[lane]);
        _laneEffects[lane] = null;
    }
}
