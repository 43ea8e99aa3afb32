using UnityEngine;

/// <summary>
/// Kept across scene loads; every scene may hold a copy, and only the first one woken stays.
/// </summary>
public class SingletonMultiScene<T> : MonoBehaviour where T : SingletonMultiScene<T>
{
    protected static T _instance;

    protected virtual void Awake()
    {
        if (_instance != null && _instance != this)
        {
            // The next scene's copy removes itself. An override's body still runs after this:
            // SaveManager's only rereads the global save that the transition wrote just before.
            Destroy(gameObject);
            return;
        }

        _instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }
}
