// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class UserStatus
{
    public static void SetResourcePrepareSegment(int segment)
    {
        throw new NotImplementedException();
    }

    public static void SetResourceSegment(int length)
    {
        throw new NotImplementedException();
    }

    public static void SetCurrentResourceSegment(long segment)
    {
        throw new NotImplementedException();
    }
}
