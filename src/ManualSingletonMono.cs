using UnityEngine;

/// <summary>
/// The instance is the scene object that woke last. Once its scene is gone the reference stays, as
/// in the engine: it compares equal to null, yet its plain C# members still run.
/// </summary>
public class ManualSingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = this as T;
    }
}
