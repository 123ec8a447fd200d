/*
 * Gives each subclass T one shared instance. Instance returns the stored one, finds one in the
 * scene, or creates a GameObject carrying T. Awake keeps the first instance, and quitting clears
 * it.
 */
using UnityEngine;

public abstract class MonoSingleton<T>:MonoBehaviour where T :MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    instance = new GameObject("Kestrel Single of " + typeof(T), typeof(T)).GetComponent<T>();
                }
                
            }
            return instance;
        }
    }


    void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
    }

    void OnApplicationQuit()
    {
        instance = null;
    }
}
