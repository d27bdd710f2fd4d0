using UnityEngine;

/// <summary>
/// A car the player can own and drive; its indicator values show in the car select screen.
/// </summary>
public class PlayerCar : Store3DItem, ITankCollisionEventReciver
{
    [System.Serializable]
    public class IndicatorValues
    {
        public int speed;
        public int vitality;
        public int agility;
        public int rarity;
    }

    [SerializeField]
    private IndicatorValues _indicatorValues = new IndicatorValues();

    [SerializeField]
    private float _defaultSpeedInMs = 30;

    public IndicatorValues indicatorValues
    {
        get { return _indicatorValues; }
    }

    public float DeafaultSpeedInMs
    {
        get { return _defaultSpeedInMs; }
    }

    public float SpeedInMs
    {
        get { return _defaultSpeedInMs; }
    }

    /// <summary>
    /// A tank running into the player car ends the run.
    /// </summary>
    public void OnTankCollisionEnter(Collision collision, Rigidbody tankBody)
    {
        SingletonMonoBehaviour<GamePlay>.instance.GameOver();
    }
}
