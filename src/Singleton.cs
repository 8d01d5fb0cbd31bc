/*
 * Generic base for components that should have one live instance. Instance returns the cached
 * object and searches the scene on first use. Awake keeps the first instance across scene loads
 * and destroys the GameObject of any later duplicate.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    public virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
            DontDestroyOnLoad(instance.gameObject);
        }
        else if (instance != (this as T))
        {
            Destroy(gameObject);
            return;
        }
    }
}
