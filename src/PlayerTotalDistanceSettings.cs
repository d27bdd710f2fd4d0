using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The total-distance milestones, loaded from Resources/Milestones: distance and name key per line,
/// tab separated, in rising order. A milestone is passed once the total reaches its distance.
/// </summary>
public class PlayerTotalDistanceSettings : SingletonMonoBehaviour<PlayerTotalDistanceSettings>
{
    private readonly List<int> _distances = new List<int>();
    private readonly List<string> _names = new List<string>();

    private void Awake()
    {
        foreach (var line in Resources.Load<TextAsset>("Milestones").text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = line.Split('\t');
            _distances.Add(int.Parse(parts[0]));
            _names.Add(parts[1]);
        }
    }

    /// <summary>
    /// The index of the last milestone passed, -1 before the first.
    /// </summary>
    public int GetPassedLimitIndex(int total)
    {
        return _distances.FindLastIndex(a => a <= total);
    }

    public bool isAllComplete(int total)
    {
        return GetPassedLimitIndex(total) == _distances.Count - 1;
    }

    /// <summary>
    /// The distance of the milestone driven toward.
    /// </summary>
    public int GetLimitByDistance(int total)
    {
        return _distances[GetPassedLimitIndex(total) + 1];
    }

    /// <summary>
    /// The name of the milestone driven toward.
    /// </summary>
    public string GetCurrentLimitName(int total)
    {
        return LocaleContainer.Process(_names[GetPassedLimitIndex(total) + 1]);
    }

    /// <summary>
    /// The name of the milestone after the one driven toward; empty when that one is the last.
    /// </summary>
    public string GetNextLimitName(int total)
    {
        int index = GetPassedLimitIndex(total) + 2;
        return index < _names.Count ? LocaleContainer.Process(_names[index]) : string.Empty;
    }
}
