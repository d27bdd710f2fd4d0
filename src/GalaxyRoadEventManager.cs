/*
 * Spawns one Galaxy tank ahead of the player in a random lane when the event starts, and ends the
 * event when that tank's destroy callback fires. Stopping needs no cleanup because the tank
 * removes itself.
 */
using UnityEngine;

public class GalaxyRoadEventManager : RoadEventManagerAbstract
{
    [SerializeField]
    private GalaxyController galaxyPrefab;

    [SerializeField]
    private float _tankSpeedPercentOfPlayerSpeed;

    [SerializeField]
    private float _tankSpawnShiftByZ;

    private int GetFirstLineIndex()
    {
        // The upper bound is exclusive, so this gives lanes 0 to 3.
        return Random.Range(0, 4);
    }

    protected override void OnEventStart()
    {
        Spawn(GetFirstLineIndex());
    }

    protected override void OnEventStoped()
    {

    }

    protected override void OnWarningMessage()
    {
        SingletonMonoBehaviour<SoundManager>.instance.PlaySfx2D(SoundEffect.WarningGalaxy, false);
        WidgetWarning.Show(WidgetWarningType.Galaxy);
    }

    private void Spawn(int firstLineIndex)
    {
        GalaxyController tank = GameObjectPool.Create(galaxyPrefab);
        // The tank is placed _tankSpawnShiftByZ ahead of the player, half a lane width right of
        // the lane offset, and turned 180 degrees about Y. Its speed is a fraction of the player's
        // default speed.
        tank.transform.position = new Vector3(0, 0, GamePlay.playerCar.transform.position.z) + Vector3.forward * _tankSpawnShiftByZ + Vector3.right * (SingletonMonoBehaviour<Road>.instance.GetLaneOffset(firstLineIndex));
        tank.transform.position = tank.transform.position + Vector3.right * (SingletonMonoBehaviour<Road>.instance.LaneWidth) / 2;
        tank.transform.rotation = Quaternion.Euler(0, 180, 0);
        tank.Init(firstLineIndex, GamePlay.playerCar.DeafaultSpeedInMs * _tankSpeedPercentOfPlayerSpeed, OnTankDestroy);
    }

    private void OnTankDestroy()
    {
        Stop();
    }
}
