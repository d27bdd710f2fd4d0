/// <summary>
/// The free gift of the result screen: ready again a set time after it was taken.
/// </summary>
public class PlayerFreeGift : TimedGift<PlayerFreeGift>
{
}
