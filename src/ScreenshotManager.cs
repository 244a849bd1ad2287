using UnityEngine;
using System.IO;

/// <summary>
/// The photo taken in a room or the collection: TakeScreenShot reads the frame just rendered (it is
/// called after WaitForEndOfFrame) into screenShootResult, which the screenshot dialog shows;
/// SaveFileFromTexture writes it as a JPEG named fileName + ".jpg", in persistentDataPath/album for
/// the album, else in persistentDataPath (the "tmp" file a share hands on), and gives its path.
/// </summary>
public class ScreenshotManager : SingletonMono<ScreenshotManager>
{
    public static Texture2D screenShootResult;

    public static void TakeScreenShot()
    {
        Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        shot.Apply();
        screenShootResult = shot;
    }

    public string SaveFileFromTexture(string fileName, bool saveToAlbum)
    {
        string folder = Application.persistentDataPath;
        if (saveToAlbum)
        {
            folder = Path.Combine(folder, "album");
        }
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, fileName + ".jpg");
        File.WriteAllBytes(path, screenShootResult.EncodeToJPG());
        return path;
    }
}
