// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class GameUtil
{
    public static string FormatId(int id, int digit = 3, string prefix = "")
    {
        throw new NotImplementedException();
    }

    public static string FormatTime(float seconds)
    {
        throw new NotImplementedException();
    }

    public static string GetDeviceName()
    {
        throw new NotImplementedException();
    }

    public static void SetLayer(GameObject go, string layerName)
    {
        throw new NotImplementedException();
    }

    public static string ToURL(string basePath, string child)
    {
        throw new NotImplementedException();
    }

    public static string normalizePath(string path, bool forward)
    {
        throw new NotImplementedException();
    }
}
