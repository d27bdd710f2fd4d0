using UnityEngine;

/// <summary>
/// Screen with no logic of its own; its play button starts a run through GamePlay.
/// </summary>
public class MainScreen : IScreen
{
}
