/// <summary>
/// Values index WidgetWarning's warning objects, so their order must match that array.
/// </summary>
public enum WidgetWarningType
{
    Tank,
    Galaxy,
    Ducks,
    Pill,
    Muffin
}
