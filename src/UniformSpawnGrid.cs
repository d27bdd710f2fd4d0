/// <summary>
/// Spreads spawn points evenly over a row of car places. Each point is jittered by up to the
/// configured variance and clamped to a valid place, and it gets a lane from a fixed pool that is
/// reset whenever it runs out. Example: 60 places and 4 cars put the base places 15 apart, at 0,
/// 15, 30 and 45.
/// </summary>
public class UniformSpawnGrid : ITrafficSpawnGrid
{
	const int PoolSize = 10;

    [UnityEngine.SerializeField]
    int _carPlaceCount = 60;
    [UnityEngine.SerializeField]
    float _carPlaceVariance = 2;

    LaneAllocator _allocator = new LaneAllocator(PoolSize);

	void Awake()
    {
        _allocator.Init(0, PoolSize);
	}

    public override int GetCarPlaceCount()
    {
        return _carPlaceCount;
    }

    public override void QueryPositions(int count, System.Collections.Generic.List<TrafficSpawnPoint> spawnPositionsList)
	{
        // With a count of 0 the width is infinite, but the loop body never runs.
        float placesWidth = (float)_carPlaceCount / count;

        float currCarPlace = 0;

        for (int i = 0; i < count; i++)
        {
            int lane = AllocateLane();
            int carPlaceIndex = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Clamp(currCarPlace + UnityEngine.Random.Range(-_carPlaceVariance, _carPlaceVariance), 0, _carPlaceCount - 1));
            spawnPositionsList.Add(new TrafficSpawnPoint(lane, carPlaceIndex));

            currCarPlace += placesWidth;
        }
	}

	int AllocateLane()
	{
		int freeLane = _allocator.Allocate();
		// A negative result is treated as an empty pool, which is reinitialized before allocation
		// is tried again.
		if (freeLane < 0)
		{
			_allocator.Init(0, PoolSize);
			freeLane = _allocator.Allocate();
		}

		return freeLane;
	}
}
