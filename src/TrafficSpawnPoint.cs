/// <summary>
/// A traffic car's lane (from the grid's lane pool) and car place.
/// </summary>
public class TrafficSpawnPoint
{
    public readonly int lane;
    public readonly int place;

    public TrafficSpawnPoint(int lane, int place)
    {
        this.lane = lane;
        this.place = place;
    }
}
