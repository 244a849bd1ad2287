// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class MetaTableService
{
    public static void ForceFullTable()
    {
        throw new NotImplementedException();
    }
}
