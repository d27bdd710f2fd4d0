using UnityEngine;

/// <summary>
/// The slot machine prize: its price in donuts, the car it opens (empty for any locked car) and
/// its icon (null for none). Read statically by the result buttons and the prize icon.
/// </summary>
public class PlayerPrize : SingletonMonoBehaviour<PlayerPrize>
{
    [SerializeField]
    private int _price;

    [SerializeField]
    private string _car;

    [SerializeField]
    private Texture _icon;

    public static int donutsForPrize
    {
        get { return instance._price; }
    }

    public static string needOpenCar
    {
        get { return instance._car; }
    }

    public static Texture prizeIcon
    {
        get { return instance._icon; }
    }

    public static bool isEnoughDonuts
    {
        get { return PlayerProfile.instance.Donuts >= donutsForPrize; }
    }

    /// <summary>
    /// The donuts still missing for the prize.
    /// </summary>
    public static int donutsNeededForPrize
    {
        get { return donutsForPrize - PlayerProfile.instance.Donuts; }
    }
}
