// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class GameObjectUtils
{
    public static void SetLayerRecursively(GameObject go, int layer)
    {
        throw new NotImplementedException();
    }
}
