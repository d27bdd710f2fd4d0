/// <summary>
/// The screen prefab's name for a type.
/// </summary>
public static class ScreenTypeConverter
{
    public static string GetScreenName(ScreenType screenType)
    {
        switch (screenType)
        {
            case ScreenType.MainAndRestart:
                return "MainScreen";
            default:
                return screenType.ToString() + "Screen";
        }
    }
}
