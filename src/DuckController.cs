using UnityEngine;

/// <summary>
/// A duck crossing the road along its forward: it thinks for TimeToThink, jumps forward over
/// jumpTime, and so on.
/// </summary>
public class DuckController : MonoBehaviour
{
    private const string AnimatorJumpKey = "Jump";

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private float _jumpTime = 0.5f;

    [SerializeField]
    private float _jumpDistance = 2;

    private float _timer;

    private bool _jumping;

    public float jumpTime
    {
        get { return _jumpTime; }
    }

    public float animatorSpeed
    {
        set { _animator.speed = value; }
    }

    public float TimeToThink { get; set; }

    /// <summary>
    /// A duck taken from the pool starts again with thinking.
    /// </summary>
    private void OnEnable()
    {
        _timer = 0;
        _jumping = false;
    }

    private void Update()
    {
        _timer += Time.deltaTime;
        if (_jumping)
        {
            transform.position = transform.position + transform.forward * (_jumpDistance * Time.deltaTime / _jumpTime);
            if (_timer >= _jumpTime)
            {
                _jumping = false;
                _timer = 0;
            }
        }
        else if (_timer >= TimeToThink)
        {
            _jumping = true;
            _timer = 0;
            _animator.SetTrigger(AnimatorJumpKey);
        }
    }
}
