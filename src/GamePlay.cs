using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A run of the game: waits for the start, plays while the player car drives, ends on a crash.
/// While a run is played the road events come one at a time.
/// </summary>
public class GamePlay : SingletonMonoBehaviour<GamePlay>
{
    public enum State
    {
        WaitStart,
        PlayingGame,
        GameOver
    }

    private const int PlayerLane = 2;
    private const float LaneSwitchTime = 0.5f;

    public static State state { get; private set; }
    public static int score { get; private set; }
    public static bool isBestResult { get; private set; }
    public static PlayerCar playerCar { get; private set; }
    public static PlayerCamera playerCamera { get; private set; }

    public static event Action<State> OnChangeState;

    [SerializeField]
    private PlayerCamera _playerCamera;

    [SerializeField]
    private ITrafficSpawnGrid _trafficSpawnGrid;

    [SerializeField]
    private List<Traffic> _trafficPrefabs = new List<Traffic>();

    [SerializeField]
    private int _trafficCount = 10;

    /// <summary>
    /// Metres from the player car to the first car place, and from one place to the next.
    /// </summary>
    [SerializeField]
    private float _trafficDistance = 40;

    [SerializeField]
    private float _carPlaceLength = 5;

    [SerializeField]
    private List<RoadEventManagerAbstract> _roadEvents = new List<RoadEventManagerAbstract>();

    [SerializeField]
    private float _delayBetweenRoadEvents = 10;

    /// <summary>
    /// An event that does not stop by itself (the pill is a warning only) is stopped after this.
    /// </summary>
    [SerializeField]
    private float _roadEventMaxSeconds = 30;

    private readonly List<Traffic> _traffic = new List<Traffic>();
    private RoadEventManagerAbstract _roadEvent;

    private void Start()
    {
        Restart();
    }

    /// <summary>
    /// The main screen's play button.
    /// </summary>
    public void StartGame()
    {
        playerCar.GetComponent<CarController>().enabled = true;
        _traffic.ForEach(a => a.GetComponent<CarController>().enabled = true);
        ScreenController.instance.SelectScreen<GameplayScreen>();
        ChangeState(State.PlayingGame);
        StartCoroutine("RunRoadEvents");
    }

    /// <summary>
    /// A new run waiting to start: the selected car (or a random unlocked one) at the start of the
    /// road, with the run's traffic ahead of it, standing until StartGame.
    /// </summary>
    public void Restart()
    {
        StopRoadEvents();
        if (playerCar)
        {
            Destroy(playerCar.gameObject);
        }
        _traffic.ForEach(a => Destroy(a.gameObject));
        _traffic.Clear();
        score = 0;
        isBestResult = false;

        PlayerProfile profile = PlayerProfile.instance;
        List<PlayerCar> cars = PlayerCarLibrary.instance.CarsPrefabs;
        List<PlayerCar> unlocked = cars.FindAll(a => !profile.IsCarLocked(a.name));
        PlayerCar prefab = profile.useRandomCar ? unlocked[UnityEngine.Random.Range(0, unlocked.Count)] : cars.Find(a => a.name == profile.SelectedCar);
        playerCar = Instantiate(prefab);
        playerCar.transform.position = Vector3.zero;
        CarController controller = playerCar.GetComponent<CarController>();
        controller.Speed = playerCar.SpeedInMs;
        PlaceCar(controller, PlayerLane);
        playerCamera = _playerCamera;
        PlaceTraffic();
        ChangeState(State.WaitStart);
    }

    /// <summary>
    /// The grid's lane pool holds lanes 0..9, two per road lane: a car goes on road lane
    /// lane % 5, at its place's distance ahead of the player car.
    /// </summary>
    private void PlaceTraffic()
    {
        List<TrafficSpawnPoint> points = new List<TrafficSpawnPoint>();
        _trafficSpawnGrid.QueryPositions(_trafficCount, points);
        foreach (TrafficSpawnPoint point in points)
        {
            Traffic car = Instantiate(_trafficPrefabs[UnityEngine.Random.Range(0, _trafficPrefabs.Count)]);
            car.transform.position = new Vector3(0, 0, _trafficDistance + point.place * _carPlaceLength);
            PlaceCar(car.GetComponent<CarController>(), point.lane % Road.LaneCount);
            _traffic.Add(car);
        }
    }

    private void PlaceCar(CarController car, int lane)
    {
        car.Init(lane, LaneSwitchTime);
        car.enabled = false;
    }

    private void Update()
    {
        if (state == State.PlayingGame)
        {
            score = DrivenDistance();
        }
    }

    /// <summary>
    /// The player car starts each run at z = 0.
    /// </summary>
    private int DrivenDistance()
    {
        return (int)playerCar.transform.position.z;
    }

    /// <summary>
    /// The player car crashed: the run ends, the profile takes its score and the result screen
    /// opens. Only a run being played can end.
    /// </summary>
    public void GameOver()
    {
        if (state != State.PlayingGame)
        {
            return;
        }
        StopRoadEvents();
        score = DrivenDistance();
        playerCar.GetComponent<CarController>().enabled = false;
        playerCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        isBestResult = PlayerProfile.instance.AddScore(score);
        ChangeState(State.GameOver);
        ScreenController.instance.SelectScreen<ResultScreen>();
    }

    private void ChangeState(State newState)
    {
        state = newState;
        ActionExtensions.SafetyInvoke(OnChangeState, newState);
    }

    /// <summary>
    /// One event at a time, chosen among the enabled managers, after a pause.
    /// </summary>
    private IEnumerator RunRoadEvents()
    {
        while (true)
        {
            yield return new WaitForSeconds(_delayBetweenRoadEvents);
            List<RoadEventManagerAbstract> events = _roadEvents.FindAll(a => a.enabled);
            if (events.Count == 0)
            {
                continue;
            }
            _roadEvent = events[UnityEngine.Random.Range(0, events.Count)];
            _roadEvent.StartEvent(() => _roadEvent = null);
            float end = Time.time + _roadEventMaxSeconds;
            while (_roadEvent && Time.time < end)
            {
                yield return null;
            }
            StopRoadEvent();
        }
    }

    private void StopRoadEvents()
    {
        StopCoroutine("RunRoadEvents");
        StopRoadEvent();
    }

    private void StopRoadEvent()
    {
        if (_roadEvent)
        {
            _roadEvent.Stop();
        }
    }
}
