/// <summary>
/// SoundManager finds each effect's clip by this exact member name, so renames break playback.
/// </summary>
public enum SoundEffect
{
    MenuCarScroll,
    MenuClickShare,
    MenuDonutCounter,
    MenuNewBestAppear,
    TankPassBy,
    GalaxyExplosion,
    MagicMuffinStart,
    MagicMuffinStop,
    WarningTank,
    WarningGalaxy,
    WarningDucks,
    WarningPill,
    WarningMagicMuffin
}
