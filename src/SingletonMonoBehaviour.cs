using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind behaviours; instance is the scene's T, found on first use.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    protected static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }

    protected virtual void OnEnable()
    {
        if (_instance == null)
        {
            _instance = (T)this;
        }
    }

    protected virtual void OnDisable()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
