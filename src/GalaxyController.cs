/*
 * Turns a tank into a bomb: when the base class despawns it for being too far from the player, it
 * explodes instead. BoomAndDestroy spawns the blast effect, shakes the camera and flings every
 * traffic car within boomRadius. After 1.8 seconds it fires the destroy callback and returns the
 * tank to the pool. While _startBoom is set, Update holds the effect at the z distance from the
 * player measured at detonation, so the blast travels with the car.
 */
using System.Collections;
using UnityEngine;

public class GalaxyController : TankController
{
    [SerializeField, Header("Boom")]
    private GameObject boomPrefab;

    [SerializeField]
    private float boomRadius;

    [SerializeField]
    private PlayerCameraShake _boomCameraShake;

    private bool _startBoom;
    private GameObject _boomFX;
    private float _deltaZ;

    /// <summary>
    /// Unlike the base tank, only traffic reacts to contact, and any other object is ignored.
    /// </summary>
    protected override void OnCollisionEnter(Collision collision)
    {
        Traffic traffic = collision.gameObject.GetComponent<Traffic>();
        if (traffic)
        {
            CollisionWithTraffic(collision, traffic);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Replaces the base despawn, so _onDestroy runs at the end of BoomAndDestroy rather than at
    /// once.
    /// </summary>
    protected override void Destoy()
    {
        StartCoroutine(BoomAndDestroy());
    }

    private IEnumerator BoomAndDestroy()
    {
        _boomFX = CreateBoomFX();
        _deltaZ = _boomFX.transform.position.z - GamePlay.playerCar.transform.position.z;
        _startBoom = true;
        SingletonMonoBehaviour<SoundManager>.instance.PlaySfx2D(SoundEffect.GalaxyExplosion, false);
        GamePlay.playerCamera.AddCameraShake(_boomCameraShake);

        CreateBoomWave();

        yield return new WaitForSeconds(1.8f);

        _startBoom = false;
        if (_onDestroy != null)
        {
            _onDestroy.Invoke();
        }
        // The effect is not pooled, so it is destroyed outright before the tank goes back to the
        // pool.
        Destroy(_boomFX);
        GameObjectPool.Destroy(this);
    }

    private void CreateBoomWave()
    {
        Vector3 boomPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(boomPos, boomRadius);

        foreach (Collider currentTraffic in colliders)
        {
            Traffic traffic = currentTraffic.GetComponent<Traffic>();
            if (traffic != null)
            {
                // dir points from the traffic car toward the blast centre, and its x sign picks
                // the side the car is thrown to.
                Vector3 dir = (transform.position - currentTraffic.transform.position).normalized;
                CollisionWithTraffic(dir, traffic);
            }
        }
    }

    private GameObject CreateBoomFX()
    {
        // Parenting to the tank and then unparenting turns the prefab's local offset into a world
        // position near the tank that no longer follows it.
        Vector3 localPos = boomPrefab.transform.localPosition;

        GameObject go = Instantiate(boomPrefab);
        go.transform.parent = transform;
        go.transform.localPosition = localPos;
        go.transform.parent = null;

        return go;
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, boomRadius);
    }

    private void Update()
    {
        if (_startBoom && _boomFX != null)
        {
            float posZ = GamePlay.playerCar.transform.position.z + _deltaZ;
            _boomFX.transform.position = new Vector3(_boomFX.transform.position.x, _boomFX.transform.position.y, posZ);
        }
    }

    private void OnDestroy()
    {
        if (_boomFX != null)
        {
            Destroy(_boomFX);
        }
    }

    /// <summary>
    /// Pooling disables rather than destroys, so this and OnDestroy both remove a lingering effect
    /// if the tank goes away mid-blast.
    /// </summary>
    private void OnDisable()
    {
        if (_boomFX != null)
        {
            Destroy(_boomFX);
        }
    }
}
