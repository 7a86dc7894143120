using UnityEngine;

/// <summary>
/// Base of the game's managers. Instance is the one in the scene, else a new GameObject holding T. The
/// instance is kept across scene loads; one that a newly loaded scene brings takes its place.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
        }
        instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
}
