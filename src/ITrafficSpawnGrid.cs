using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where a run's traffic goes: car places ahead of the player car and lanes for the cars.
/// </summary>
public abstract class ITrafficSpawnGrid : MonoBehaviour
{
    public abstract int GetCarPlaceCount();

    /// <summary>
    /// Adds one spawn point per car to the list.
    /// </summary>
    public abstract void QueryPositions(int count, List<TrafficSpawnPoint> spawnPositionsList);
}
