using UnityEngine;

/// <summary>
/// Debug and warning lines, written through the engine's log.
/// </summary>
public static class Logger
{
    public static void d(object message)
    {
        Debug.Log(message);
    }

    public static void w(object message)
    {
        Debug.LogWarning(message);
    }
}
