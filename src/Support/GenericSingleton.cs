using UnityEngine;

/// <summary>
/// One instance of T in the scene, reached through Instance: the first one to wake keeps the
/// place, a second one is destroyed. Before any has woken, Instance looks for one in the scene.
/// </summary>
public class GenericSingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<T>();
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (_instance == null)
            _instance = this as T;
        else if (_instance != this)
            Destroy(gameObject);
    }
}

/// <summary>
/// A singleton that manages one part of the game (its state and events) for the scene it lives in.
/// </summary>
public class GenericManager<T> : GenericSingleton<T> where T : Component
{
}
