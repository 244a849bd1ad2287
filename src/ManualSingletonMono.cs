using UnityEngine;

/// <summary>
/// The instance is the scene object that woke last; outside its scene Instance is null.
/// </summary>
public class ManualSingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                return null;
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = this as T;
    }
}
