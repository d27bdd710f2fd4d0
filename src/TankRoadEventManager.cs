/*
 * Runs the tank event in two steps. OnWarningMessage picks a lane and lights that lane and the
 * next one with pooled lane effects. OnEventStart later waits a random delay and, if the game is
 * still playing, spawns a tank on that lane, then hides the lane effects a second later. The
 * tank's destroy callback calls Stop, and stopping hides any effects still shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankRoadEventManager : RoadEventManagerAbstract
{
    /// <summary>
    /// One slot per lane, holding the effect shown on that lane or null.
    /// </summary>
    private readonly RoadLaneEffect[] _activeRoadLineEffects = new RoadLaneEffect[Road.LaneCount];

    [SerializeField]
    private TankController _tankPrefab;

    [SerializeField]
    private float _tankSpeedPercentOfPlayerSpeed;

    [SerializeField]
    private float _tankSpawnShiftByZ;

    [SerializeField]
    private RoadLaneEffect _roadLineEffectPrefab;

    [SerializeField]
    private float _delayBetweenWarningShowAndTankSpawnSecondsMax;

    [SerializeField]
    private float _delayBetweenWarningShowAndTankSpawnSecondsMin;

    private int firstLineIndex;

    protected override void OnWarningMessage()
    {
        // The lane is chosen here and read again by the spawn, so the warning must come before the
        // event start for the lit lanes to match the tank.
        firstLineIndex = GetFirstLineIndex();

        SingletonMonoBehaviour<SoundManager>.instance.PlaySfx2D(SoundEffect.WarningTank, false);
        WidgetWarning.Show(WidgetWarningType.Tank);
        ShowWarningLineEffect(firstLineIndex);
    }

    protected override void OnEventStart()
    {
        StartCoroutine(SpawnTankAfterDelayAsync());
    }

    private IEnumerator SpawnTankAfterDelayAsync()
    {
        yield return new WaitForSeconds(Random.Range(_delayBetweenWarningShowAndTankSpawnSecondsMin, _delayBetweenWarningShowAndTankSpawnSecondsMax));

        // If the game left PlayingGame during the delay, no tank spawns.
        if(GamePlay.state != GamePlay.State.PlayingGame)
        {
            yield break;
        }

        SpawnTank(firstLineIndex);
    }

    private void SpawnTank(int firstLineIndex)
    {
        TankController tank = GameObjectPool.Create(_tankPrefab);
        // The tank is placed _tankSpawnShiftByZ ahead of the player, half a lane width right of
        // the lane offset, and turned 180 degrees about Y.
        tank.transform.position = new Vector3(0, 0, GamePlay.playerCar.transform.position.z) + Vector3.forward * _tankSpawnShiftByZ + Vector3.right * (SingletonMonoBehaviour<Road>.instance.GetLaneOffset(firstLineIndex));
        tank.transform.position = tank.transform.position + Vector3.right * (SingletonMonoBehaviour<Road>.instance.LaneWidth)/2;
        tank.transform.rotation = Quaternion.Euler(0, 180, 0);
        tank.Init(firstLineIndex, GamePlay.playerCar.DeafaultSpeedInMs * _tankSpeedPercentOfPlayerSpeed, OnTankDestroy);
        StartCoroutine(DeactivateAllLineEffectsAsync());
    }

    private void ShowWarningLineEffect(int firstLineIndex)
    {
        List<RoadLaneEffect> roadsEffects = new List<RoadLaneEffect>();
        // Two lanes are lit, firstLineIndex and the next one, matching the two positions the tank
        // swerves between.
        for(int i = 0; i < 2; i ++)
        {
            RoadLaneEffect effect = GameObjectPool.Create(_roadLineEffectPrefab);
            roadsEffects.Add(effect);
            SingletonMonoBehaviour<RoadRenderer>.instance.ActivateLaneEffect(firstLineIndex + i, effect);
            effect.GetComponent<TankRoadLaneEffectAnimationController>().Show();
            _activeRoadLineEffects[firstLineIndex + i] = effect;
        }
    }

    private IEnumerator DeactivateAllLineEffectsAsync()
    {
        yield return new WaitForSeconds(1.0f);
        DeactivateAllLineEffects();
    }

    private void DeactivateAllLineEffects()
    {
        for (int i = 0; i < _activeRoadLineEffects.Length; i ++)
        {
            if(_activeRoadLineEffects[i] == null)
            {
                continue;
            }
            // A copy is taken each iteration because the lambda would otherwise capture the shared
            // loop variable and see its final value.
            int index = i;
            // The renderer's lane effect is turned off only when the hide animation completes. The
            // slot is cleared at once, so a second call skips it.
            _activeRoadLineEffects[i].GetComponent<TankRoadLaneEffectAnimationController>().Hide(() => SingletonMonoBehaviour<RoadRenderer>.instance.DeactivateLaneEffect(index));
            _activeRoadLineEffects[i] = null;
        }
    }

    private void OnTankDestroy()
    {
        Stop();
    }

    private int GetFirstLineIndex()
    {
        // The upper bound is exclusive, so this gives lanes 0 to 3.
        return Random.Range(0, 4);
    }

    protected override void OnEventStoped()
    {
        DeactivateAllLineEffects();
    }
}
