using System;
using UnityEngine;

/// <summary>
/// A pick-up lying on the road; OnCollect is raised when the player car runs into it.
/// </summary>
public class Collectible : MonoBehaviour
{
    public event Action OnCollect;

    public void PlaceOnGround(float x, float z)
    {
        transform.position = new Vector3(x, 0, z);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (OnCollect != null && collision.gameObject.GetComponentInParent<PlayerCar>())
        {
            OnCollect();
        }
    }

    /// <summary>
    /// A pooled pick-up forgets the handlers of its last placement.
    /// </summary>
    private void OnDisable()
    {
        OnCollect = null;
    }
}
