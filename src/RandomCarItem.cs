using UnityEngine;

/// <summary>
/// The carousel's random-car item: choosing it makes the profile drive a random car, then a new run
/// waits on the main screen, as selecting a car does.
/// </summary>
public class RandomCarItem : Store3DItem
{
    public override void OnClickItem()
    {
        PlayerProfile.instance.UseRandomCar(true);
        GamePlay.instance.Restart();
        ScreenController.instance.SelectScreen<MainScreen>();
    }
}
