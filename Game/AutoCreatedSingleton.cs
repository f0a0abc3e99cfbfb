/*
 * Gives each subclass T one shared instance: Instance first looks for an existing T in the scene,
 * and only if none exists creates a new GameObject named after T and adds one.
 */
using UnityEngine;

public class AutoCreatedSingleton<T> : MonoBehaviour where T : AutoCreatedSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(T)) as T;
            if (instance == null)
            {
                GameObject o = new GameObject(typeof(T).Name);
                instance = o.AddComponent<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            // Only the duplicate component is removed; its GameObject stays.
            Destroy(this);
        }
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
