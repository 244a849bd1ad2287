// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NetworkUtils
{
    private static NetworkUtils single;
    public static NetworkUtils instance { get { if (single == null) single = new NetworkUtils(); return single; } }

    public IEnumerator CheckConnection(Action<bool> callback)
    {
        throw new NotImplementedException();
    }
}
