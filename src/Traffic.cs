using UnityEngine;

/// <summary>
/// Marks a traffic car (it has a CarController and a Rigidbody); the player car running into it
/// ends the run.
/// </summary>
public class Traffic : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponent<PlayerCar>())
        {
            SingletonMonoBehaviour<GamePlay>.instance.GameOver();
        }
    }
}
