/// <summary>
/// Screens that buttons name; MainAndRestart is Main after a game restart.
/// </summary>
public enum ScreenType
{
    Main,
    MainAndRestart,
    NoVideo
}
