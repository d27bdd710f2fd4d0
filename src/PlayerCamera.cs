using UnityEngine;

/// <summary>
/// The camera that follows the player car and takes shakes.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    [SerializeField]
    private Vector3 _offset = new Vector3(0, 4, -8);

    private float _shakeEnd;
    private float _shakeAmplitude;

    /// <summary>
    /// Overlapping shakes last until the later end, at the stronger amplitude.
    /// </summary>
    public void AddCameraShake(PlayerCameraShake shake)
    {
        _shakeAmplitude = Time.time < _shakeEnd ? Mathf.Max(_shakeAmplitude, shake.amplitude) : shake.amplitude;
        _shakeEnd = Mathf.Max(_shakeEnd, Time.time + shake.timeMin);
    }

    private void LateUpdate()
    {
        if (!GamePlay.playerCar)
        {
            return;
        }
        Vector3 shake = Time.time < _shakeEnd ? Random.insideUnitSphere * _shakeAmplitude : Vector3.zero;
        transform.position = GamePlay.playerCar.transform.position + _offset + shake;
    }
}
