using UnityEngine;

/// <summary>
/// The push a car gets when it is hit: Apply gives its body the velocity, so the car flies aside.
/// </summary>
public class CarCollisionReaction
{
    public Vector3 velocity;

    public CarCollisionReaction(Rigidbody body)
    {
        velocity = body.velocity;
    }

    public void Apply(Rigidbody body)
    {
        body.velocity = velocity;
    }
}
