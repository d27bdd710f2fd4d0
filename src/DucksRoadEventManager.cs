/*
 * Runs the ducks road event: while a spawn point a fixed distance ahead of the player moves
 * through a randomly long stretch of road, pooled duck prefabs are placed at the road edge and
 * crossing timings are set from the player's speed. Run does the work in two phases. It spawns
 * ducks at random gaps, then waits without spawning until the player passes the end, and calls
 * Stop. Ducks left behind the player are returned to the pool every frame, and OnEventStoped
 * returns whatever is left.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DucksRoadEventManager : RoadEventManagerAbstract
{
    /// <summary>
    /// The values are the sign of the road side. Multiplied by offsetToCenter they give the spawn
    /// x, and negated and multiplied by 90 they give the facing angle. Any means each duck picks
    /// its own side.
    /// </summary>
    private enum DucksStartPos
    {
        Any = 0,
        Left = -1,
        Right = 1
    }

    [SerializeField, Header("Event Data")]
    private ObscuredVector2 distanceEvent = new Vector2(500, 2000);

    [SerializeField]
    private ObscuredVector2 distanceToNextSpawn = new Vector2(2, 30);

    [SerializeField]
    private ObscuredFloat distanceOffset = 300;

    [SerializeField]
    private ObscuredFloat distanceToDestroy = 50;

    [SerializeField, Header("Duck Data")]
    private List<DuckController> duckPrefabs = new List<DuckController>();

    private float offsetToCenter;

    private List<DuckController> ducks = new List<DuckController>();

    private float playerPos
    {
        get
        {
            return GamePlay.playerCar.transform.position.z;
        }
    }

    private float interestingPoint
    {
        get
        {
            return playerPos + distanceOffset;
        }
    }

    private void Start()
    {
        // This is half the road's total lane width, so a duck starts at the road's left or right
        // edge.
        offsetToCenter = SingletonMonoBehaviour<Road>.instance.LaneWidth * Road.LaneCount / 2;
    }

    protected override void OnEventStart()
    {
        // Stopping by name first means a restart never leaves two Run loops spawning at once.
        StopCoroutine("Run");
        StartCoroutine("Run");
    }

    protected override void OnWarningMessage()
    {
        SingletonMonoBehaviour<SoundManager>.instance.PlaySfx2D(SoundEffect.WarningDucks, false);
        WidgetWarning.Show(WidgetWarningType.Ducks);
    }

    private DucksStartPos GetRandomDucksStartPos(bool withoutAny = false)
    {
        List<DucksStartPos> startPos = new List<DucksStartPos>();

        foreach (DucksStartPos pos in System.Enum.GetValues(typeof(DucksStartPos)))
        {
            if (!withoutAny || pos != DucksStartPos.Any)
            {
                startPos.Add(pos);
            }
        }

        return startPos[Random.Range(0, startPos.Count)];
    }

    private DuckController GetRandomDuckPrefab()
    {
        // Only prefabs with a free pooled instance are eligible. If there are none, null comes
        // back and TrySpawnDuck places nothing.
        List<DuckController> activePrefabs = duckPrefabs.FindAll(a => GameObjectPool.GetFreeObjectNum(a) > 0);
        return activePrefabs.Count > 0 ? activePrefabs[Random.Range(0, activePrefabs.Count)] : null;
    }

    private void TrySpawnDuck(float z, DucksStartPos startPos)
    {
        DuckController prefab = GetRandomDuckPrefab();
        if (!prefab)
        {
            return;
        }
        if (startPos == DucksStartPos.Any)
        {
            startPos = GetRandomDucksStartPos(true);
        }
        DuckController duck = GameObjectPool.Create(prefab);
        // Left (-1) sits at -offsetToCenter turned to 90 degrees, and Right (+1) sits at
        // +offsetToCenter turned to -90, so each duck faces across the road.
        duck.transform.position = new Vector3((int)startPos * offsetToCenter, 0, z);
        duck.transform.rotation = Quaternion.Euler(0, -(int)startPos * 90, 0);

        // Seconds until the player reaches the duck, e.g. 300 m ahead at 30 m/s gives 10.
        float timeToReach = (duck.transform.position.z - playerPos) / GamePlay.playerCar.SpeedInMs;
        // The animation is sped up to fit a five-jump cycle into the time left, but never below
        // half speed.
        float scrollSpeed = 5 * duck.jumpTime;

        duck.animatorSpeed = Mathf.Max(0.5f, scrollSpeed / timeToReach);
        // The upper bound is exclusive, so jumps is 1 to 5.
        int jumps = Random.Range(1, 6);

        // The time left after the jumps is split into pauses. For example, 10 s to reach, jumpTime
        // 1 and 4 jumps give (10 - 4) / 4 = 1.5 s each. Jumps longer than the time left give a
        // negative value.
        duck.TimeToThink = (timeToReach - jumps * duck.jumpTime) / jumps;

        ducks.Add(duck);
    }

    private void CheckDucksToDelete()
    {
        float boundPos = playerPos - distanceToDestroy;
        // The loop walks backwards so RemoveAt does not shift entries that have not been checked
        // yet.
        for (int i = ducks.Count - 1; i >= 0; i--)
        {
            if (ducks[i].transform.position.z <= boundPos)
            {
                DuckController duck = ducks[i];
                ducks.RemoveAt(i);
                GameObjectPool.Destroy(duck);
            }
        }
    }

    private IEnumerator Run()
    {
        float startPosition = interestingPoint;
        float endPosition = startPosition + Random.Range(distanceEvent.x, distanceEvent.y);

        DucksStartPos ducksStartPos = GetRandomDucksStartPos();

        float nextSpawn = 0;

        // Spawn phase, which runs while the point distanceOffset ahead of the player is inside the
        // event stretch.
        while (interestingPoint >= startPosition && interestingPoint < endPosition)
        {
            CheckDucksToDelete();

            // ducks keeps spawn order, so the last entry is the newest duck. nextSpawn starts at
            // 0, so the first frame spawns at once.
            if (ducks.Count == 0 || interestingPoint - ducks[ducks.Count - 1].transform.position.z >= nextSpawn)
            {
                nextSpawn = Random.Range(distanceToNextSpawn.x, distanceToNextSpawn.y);
                TrySpawnDuck(interestingPoint, ducksStartPos);
            }

            yield return null;
        }

        // Drain phase: no new ducks are placed, but culling continues until the player itself
        // reaches the end.
        while (playerPos < endPosition)
        {
            CheckDucksToDelete();
            
            yield return null;
        }

        Stop();
    }

    protected override void OnEventStoped()
    {
        StopCoroutine("Run");

        // Ducks still on the road go back to the pool whether the event ended normally or was
        // stopped early.
        ducks.ForEach(a => GameObjectPool.Destroy(a));
        ducks.Clear();
    }
}
