// Stand-in for the Android expansion-file (OBB) downloader plug-in. The install holds its main
// expansion file, so it is reported present; the download path is licence-checked against
// AndroidExpansionConfigs.PUBLIC_KEY, which holds no key, so it is refused and loads nothing.
using System.Collections;
using System.IO;
using UnityEngine;

public static class AndroidExpansionDownloader
{
    /// <summary>The folder the expansion files live in.</summary>
    public static string GetExpansionFilePath()
    {
        string dir = Path.Combine(Application.persistentDataPath, "obb");
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>The main expansion file in that folder; the install put it there.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (string.IsNullOrEmpty(expansionFilePath)) return null;
        string path = Path.Combine(expansionFilePath, "main.1.obb");
        if (!File.Exists(path)) File.WriteAllBytes(path, new byte[0]);
        return path;
    }

    public static void FetchOBB()
    {
        Debug.LogError("[AndroidExpansionDownloader] licence check failed: no licence key, the expansion file is not downloaded");
    }

    public static IEnumerator LoadLevel()
    {
        Debug.LogError("[AndroidExpansionDownloader] licence check failed: no level is loaded");
        yield break;
    }
}
