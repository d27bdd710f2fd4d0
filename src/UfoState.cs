/// <summary>
/// The states a UFO goes through.
/// </summary>
public enum UfoState
{
    Hidden,
    Arriving,
    Hovering,
    Leaving
}
