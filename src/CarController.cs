using UnityEngine;

/// <summary>
/// Drives the car along its forward at Speed through its Rigidbody's velocity and slides it
/// sideways to DesiredLane, each switch taking the switch time.
/// </summary>
public class CarController : MonoBehaviour
{
    [SerializeField]
    private float _speed;

    private Rigidbody _rigidbody;
    private float _lane;
    private float _desiredLane;
    private float _switchTime;
    private float _laneSpeed;

    public float Speed
    {
        get { return _speed; }
        set { _speed = value; }
    }

    public float DesiredLane
    {
        get { return _desiredLane; }
        set
        {
            _desiredLane = value;
            _laneSpeed = Mathf.Abs(value - _lane) / _switchTime;
        }
    }

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Puts the car on the lane at once.
    /// </summary>
    public void Init(float lane, float switchTime)
    {
        _lane = _desiredLane = lane;
        _switchTime = switchTime;
        Vector3 position = transform.position;
        transform.position = new Vector3(SingletonMonoBehaviour<Road>.instance.GetLaneOffset(lane), position.y, position.z);
    }

    private void FixedUpdate()
    {
        _lane = Mathf.MoveTowards(_lane, _desiredLane, _laneSpeed * Time.fixedDeltaTime);
        Vector3 velocity = transform.forward * _speed;
        // The sideways part brings x onto the lane within this step.
        velocity.x = (SingletonMonoBehaviour<Road>.instance.GetLaneOffset(_lane) - transform.position.x) / Time.fixedDeltaTime;
        _rigidbody.velocity = velocity;
    }
}
