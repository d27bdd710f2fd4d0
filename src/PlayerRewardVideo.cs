/// <summary>
/// The reward for watching a video: offered again a set time after it was taken. There is no ad
/// service, so no video is ever shown and the button leads to the NoVideo screen.
/// </summary>
public class PlayerRewardVideo : TimedGift<PlayerRewardVideo>
{
}
