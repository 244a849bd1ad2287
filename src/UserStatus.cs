using UnityEngine;

/// <summary>
/// The content sync's progress for the screens that show it, kept in PlayerPrefs: the steps of the
/// preparation, the number of files to download and the publish id reached.
/// </summary>
public static class UserStatus
{
    public const string RESOURCE_PREPARE_SEGMENT = "resource_prepare_segment";
    public const string RESOURCE_SEGMENT = "resource_segment";
    public const string CURRENT_RESOURCE_SEGMENT = "current_resource_segment";

    public static void SetResourcePrepareSegment(int segment)
    {
        PlayerPrefs.SetInt(RESOURCE_PREPARE_SEGMENT, segment);
    }

    public static void SetResourceSegment(int length)
    {
        PlayerPrefs.SetInt(RESOURCE_SEGMENT, length);
    }

    public static void SetCurrentResourceSegment(long segment)
    {
        PlayerPrefs.SetString(CURRENT_RESOURCE_SEGMENT, segment.ToString());
    }
}
