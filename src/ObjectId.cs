// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ObjectId
{
    private static ObjectId single;
    public static ObjectId Instance { get { if (single == null) single = new ObjectId(); return single; } }

    public bool isShow;
}
