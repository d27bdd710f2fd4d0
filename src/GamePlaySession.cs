/// <summary>
/// A run left for a gift: when used, the free gift screen goes back to the run instead of the result screen.
/// </summary>
public static class GamePlaySession
{
    public static bool used { get; set; }

    /// <summary>
    /// Resumes the interrupted run on the gameplay screen.
    /// </summary>
    public static void Continue()
    {
        used = false;
        ScreenController.instance.SelectScreen<GameplayScreen>();
    }
}
