// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScreenshotManager : SingletonMono<ScreenshotManager>
{
    public static Texture2D screenShootResult;

    public static void TakeScreenShot()
    {
        throw new NotImplementedException();
    }

    public string SaveFileFromTexture(string fileName, bool saveToAlbum)
    {
        throw new NotImplementedException();
    }
}
