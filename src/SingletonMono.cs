using UnityEngine;

/// <summary>
/// One instance per type, found in the scene or made on first use, so Instance is never null.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            if (instance == null)
            {
                foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(T)))
                {
                    instance = (T)o;
                    break;
                }
            }
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
