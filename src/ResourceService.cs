// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class ResourceService
{
    public static string GetResourceLink(long resourceId, bool flag)
    {
        throw new NotImplementedException();
    }
}
