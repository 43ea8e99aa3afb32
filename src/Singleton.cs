using UnityEngine;

/// <summary>
/// One instance per scene, reached through the static _instance; cleared when that instance is
/// destroyed with its scene.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    protected static T _instance;

    public static T Instance => _instance;

    protected virtual void Awake()
    {
        _instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        // A newer scene's instance may already have taken the slot.
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
