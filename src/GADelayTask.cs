// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class GADelayTask
{
    public static void NewTask(EventHitBuilder builder, float delay)
    {
        throw new NotImplementedException();
    }
}
