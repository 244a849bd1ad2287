using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Textures loaded from files or the web, by their URL, so a URL is read once. Clear frees them.
/// </summary>
public static class ExternalTextureCache
{
    public static Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

    public static void Cache(string url, Texture texture)
    {
        textures[url] = texture;
    }

    /// <summary>
    /// Null when the URL is not cached or its texture was destroyed.
    /// </summary>
    public static Texture Get(string url)
    {
        Texture texture;
        if (textures.TryGetValue(url, out texture) && texture != null)
        {
            return texture;
        }
        return null;
    }

    public static void Clear()
    {
        foreach (Texture texture in textures.Values)
        {
            if (texture != null)
            {
                Object.Destroy(texture);
            }
        }
        textures.Clear();
    }
}
