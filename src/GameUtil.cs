using UnityEngine;

/// <summary>
/// Small helpers: id and time formats, layers and paths.
/// </summary>
public static class GameUtil
{
    /// <summary>
    /// The id padded with zeros to digit places after the prefix: FormatId(7, 2, "souvenir_")
    /// gives "souvenir_07".
    /// </summary>
    public static string FormatId(int id, int digit = 3, string prefix = "")
    {
        return prefix + id.ToString().PadLeft(digit, '0');
    }

    /// <summary>
    /// A countdown as minutes and seconds, rounded up: 299.5 gives "05:00".
    /// </summary>
    public static string FormatTime(float seconds)
    {
        int total = Mathf.Max(0, Mathf.CeilToInt(seconds));
        return string.Format("{0:D2}:{1:D2}", total / 60, total % 60);
    }

    /// <summary>
    /// The device model as the browser's user agent names it: the part before " Build/".
    /// </summary>
    public static string GetDeviceName()
    {
        string agent = UserAgentService.Instance.GetUserAgent() ?? string.Empty;
        int build = agent.IndexOf(" Build/");
        if (build < 0)
        {
            return "Android";
        }
        int start = agent.LastIndexOf(';', build) + 1;
        return agent.Substring(start, build - start).Trim();
    }

    /// <summary>
    /// Puts the object and all its children on the named layer, so the camera of that layer draws
    /// them.
    /// </summary>
    public static void SetLayer(GameObject go, string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayer(child.gameObject, layerName);
        }
    }

    public static string ToURL(string basePath, string child)
    {
        return basePath.TrimEnd('/', '\\') + "/" + child.TrimStart('/', '\\');
    }

    /// <summary>
    /// Turns every separator to '/' when forward is set, else to '\'.
    /// </summary>
    public static string normalizePath(string path, bool forward)
    {
        return forward ? path.Replace('\\', '/') : path.Replace('/', '\\');
    }
}
