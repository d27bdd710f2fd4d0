using UnityEngine;

/// <summary>
/// Something other than traffic that a tank runs into and that reacts to it.
/// </summary>
public interface ITankCollisionEventReciver
{
    void OnTankCollisionEnter(Collision collision, Rigidbody tankBody);
}
