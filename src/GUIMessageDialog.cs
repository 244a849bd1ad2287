// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class GUIMessageDialog
{
    public static void ClearAllMessageItem()
    {
        throw new NotImplementedException();
    }
}
