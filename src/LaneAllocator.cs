using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of lanes handed out at random, each once until Init fills the pool again.
/// </summary>
public class LaneAllocator
{
    private readonly List<int> _freeLanes;

    public LaneAllocator(int size)
    {
        _freeLanes = new List<int>(size);
    }

    public void Init(int first, int count)
    {
        _freeLanes.Clear();
        for (int i = 0; i < count; i++)
        {
            _freeLanes.Add(first + i);
        }
    }

    /// <summary>
    /// A free lane, or -1 when none is left.
    /// </summary>
    public int Allocate()
    {
        if (_freeLanes.Count == 0)
        {
            return -1;
        }
        int index = Random.Range(0, _freeLanes.Count);
        int lane = _freeLanes[index];
        _freeLanes.RemoveAt(index);
        return lane;
    }
}
