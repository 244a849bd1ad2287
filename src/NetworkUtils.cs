using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Whether the device has a network; callers run CheckConnection as a coroutine and get the
/// answer through the callback.
/// </summary>
public class NetworkUtils
{
    private static NetworkUtils single;
    public static NetworkUtils instance { get { if (single == null) single = new NetworkUtils(); return single; } }

    public IEnumerator CheckConnection(Action<bool> callback)
    {
        callback(Application.internetReachability != NetworkReachability.NotReachable);
        yield break;
    }
}
