using UnityEngine;

/// <summary>
/// A highlight laid along one road lane by the RoadRenderer.
/// </summary>
public class RoadLaneEffect : MonoBehaviour
{
}
