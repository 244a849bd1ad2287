// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class ExternalTextureCache
{
    public static Dictionary<string, Texture> textures;

    public static void Cache(string url, Texture texture)
    {
        throw new NotImplementedException();
    }

    public static Texture Get(string url)
    {
        throw new NotImplementedException();
    }

    public static void Clear()
    {
        throw new NotImplementedException();
    }
}
