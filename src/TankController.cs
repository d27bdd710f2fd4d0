/*
 * Drives a pooled tank down the road through a CarController, swerving between two lane positions
 * on a random timer, shaking the camera and knocking traffic aside. Init must run after the tank
 * is taken from the pool. It sets lane and speed, stores the destroy callback and starts the
 * maneuver, shake and sound coroutines. FixedUpdate despawns the tank once it is too far ahead of
 * or behind the player, invoking the callback first. Subclasses can override Destoy to change that
 * ending.
 */
using System;
using System.Collections;
using UnityEngine;

public class TankController : MonoBehaviour
{
    /// <summary>
    /// Lane values sent to the CarController are the index plus this offset, and ManeuverAsync
    /// swings a quarter lane either side of that.
    /// </summary>
    private const float LineOffset = 0.5f;
    private const float TimeToLaneSwitch = 0.7f;

    /// <summary>
    /// Setting true disables driving and hides every child renderer. Setting false shows the tank
    /// again, which Init does on each reuse.
    /// </summary>
    private bool stoped
    {
        get
        {
            return _stoped;
        }
        set
        {
            _stoped = value;
            _cachedCarController.enabled = !value;
            for (int i = 0; i < _cachedRenderers.Length; i++)
            {
                _cachedRenderers[i].enabled = !value;
            }
        }
    }

    [SerializeField]
    private float _maxDistanceBetweenPlayer;

    [SerializeField]
    private PlayerCameraShake _cameraShake;

    [SerializeField]
    private SoundEffect passBySound = SoundEffect.TankPassBy;

    [Header("Maneuver settings"), SerializeField]
    private float _delayBeetwenManeurMinSeconds;

    [SerializeField]
    private float _delayBeetwenManeurMaxSeconds;

    [Header("collision settings"), SerializeField]
    private float _velocityForwardMultipler;

    [SerializeField]
    private float _velocityUpMultipler;

    [SerializeField]
    private float _velocitySideMultipler;

    [SerializeField]
    private float _addingAngleOnZ;

    [SerializeField]
    private float _delaySecondsBetwwenTankSpawnAndTankPassSfx;

    [Header("Sound")]
    [SerializeField]
    private GameObject audioSourcePrefab;

    [SerializeField]
    private AudioClip[] carHitClips;

    private Rigidbody _cachedRigidBody;

    private CarController _cachedCarController;

    private Renderer[] _cachedRenderers;

    private int _firstLineIndex;

    private int _currentLineIndex;

    protected Action _onDestroy;

    private AudioSource audioSource;

    private bool _stoped;

    private void Awake()
    {
        _cachedRigidBody = GetComponent<Rigidbody>();
        _cachedCarController = GetComponent<CarController>();
        _cachedRenderers = GetComponentsInChildren<Renderer>();

        // Each tank gets its own child audio source for hit sounds.
        GameObject audioSourceObject = Instantiate(audioSourcePrefab);
        audioSourceObject.transform.parent = transform;
        audioSource = audioSourceObject.GetComponent<AudioSource>();
    }

    public void Init(int firstLineIndex, float speed, Action onDestroy)
    {
        _firstLineIndex = _currentLineIndex = firstLineIndex;
        _onDestroy = onDestroy;

        _cachedCarController.Speed = speed;
        _cachedCarController.Init(firstLineIndex + LineOffset, TimeToLaneSwitch);
        StartCoroutine(ManeuverAsync());

        StartCoroutine(StartShakeCameraAsync());

        StartCoroutine(PlaySfxSpawnWithDelay());
        stoped = false;
    }

    private IEnumerator PlaySfxSpawnWithDelay()
    {
        yield return new WaitForSeconds(_delaySecondsBetwwenTankSpawnAndTankPassSfx);
        SingletonMonoBehaviour<SoundManager>.instance.PlaySfx2D(passBySound, false);
    }

    private IEnumerator StartShakeCameraAsync()
    {
        if (_cameraShake == null)
        {
            yield break;
        }
        // The do-while shakes at least once even outside PlayingGame, then repeats every timeMin
        // seconds until the game leaves that state.
        do
        {
            GamePlay.playerCamera.AddCameraShake(_cameraShake);
            yield return new WaitForSeconds(_cameraShake.timeMin);
        } while (GamePlay.state == GamePlay.State.PlayingGame);
    }

    private IEnumerator ManeuverAsync()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(_delayBeetwenManeurMinSeconds, _delayBeetwenManeurMaxSeconds));

            // Alternates on each timer tick. For example, with firstLineIndex 1 it moves to 1.75
            // and records lane 2, then back to 1.25 and lane 1.
            if (_firstLineIndex != _currentLineIndex)
            {
                _currentLineIndex = _firstLineIndex;
                _cachedCarController.DesiredLane = _firstLineIndex + LineOffset - LineOffset / 2;
            }
            else
            {
                _currentLineIndex = _firstLineIndex + 1;
                _cachedCarController.DesiredLane = _firstLineIndex + LineOffset + LineOffset / 2;
            }
        }
    }

    private void FixedUpdate()
    {
        if (stoped)
        {
            return;
        }
        var playerZ = GamePlay.playerCar.transform.position.z;
        var tankZ = transform.position.z;
        var delta = playerZ - tankZ;
        // Distance is checked in both directions. stoped is set first so the despawn runs only
        // once.
        if (Mathf.Abs(delta) > _maxDistanceBetweenPlayer)
        {
            stoped = true;
            Destoy();
        }
    }

    protected virtual void Destoy()
    {
        if (_onDestroy != null)
        {
            _onDestroy();
        }
        GameObjectPool.Destroy(this);
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Traffic takes priority. Only non-traffic objects reach ITankCollisionEventReciver, which
        // receives the tank's rigidbody.
        Traffic traffic = collision.gameObject.GetComponent<Traffic>();
        if (traffic)
        {
            CollisionWithTraffic(collision, traffic);
            return;
        }
        ITankCollisionEventReciver tankCollisionEventReciver = collision.gameObject.GetComponent<ITankCollisionEventReciver>();
        if (tankCollisionEventReciver != null)
        {
            tankCollisionEventReciver.OnTankCollisionEnter(collision, _cachedRigidBody);
            return;
        }
    }

    protected void CollisionWithTraffic(Collision collision, Traffic traffic)
    {
        Vector3 dir = (collision.transform.position - transform.position).normalized;
        CollisionWithTraffic(dir, traffic);
    }

    protected void CollisionWithTraffic(Vector3 dir, Traffic traffic)
    {
        float angle = 0;
        Vector3 sideVelocity = Vector3.zero;
        // The side comes from dir.x. Positive throws the car right with +angle, and zero or
        // negative throws it left with -angle.
        if (dir.x > 0)
        {
            angle = _addingAngleOnZ;
            sideVelocity = Vector3.right;
        }
        else
        {
            angle = -_addingAngleOnZ;
            sideVelocity = Vector3.left;
        }

        // Disabling the car's own controller stops it driving itself while the reaction velocity
        // applies.
        traffic.GetComponent<CarController>().enabled = false;

        Rigidbody trafficRBody = traffic.GetComponent<Rigidbody>();

        CarCollisionReaction reaction = new CarCollisionReaction(trafficRBody);

        Vector3 tempVelocity = _cachedRigidBody.velocity;

        // For example, tank velocity (0,0,-20) with forward 1, up 0.5, side 5 and dir.x > 0 gives
        // (0,0,-20) + (0,10,0) + (5,0,0) = (5,10,-20), which is then tilted by angle about Z.
        reaction.velocity = (Quaternion.Euler(0, 0, angle)) * (tempVelocity * _velocityForwardMultipler + Vector3.up * tempVelocity.magnitude * _velocityUpMultipler + sideVelocity * _velocitySideMultipler);

        reaction.Apply(trafficRBody);
        PlayHitSound();
    }

    private void PlayHitSound()
    {
        if (!SoundManager.IsSoundEnable)
        {
            return;
        }

        AudioClip clip = carHitClips[UnityEngine.Random.Range(0, carHitClips.Length)];
        // There is one source per tank, so a new hit restarts it and cuts off the previous clip.
        audioSource.clip = clip;
        audioSource.Play();
    }
}
