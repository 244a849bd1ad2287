using System.Collections.Generic;

/// <summary>
/// Like Parser, and every read names its default: a null dictionary or a missing key gives the
/// default.
/// </summary>
public static class JsonParser
{
    private static object Get(IDictionary<string, object> dict, string key)
    {
        object value;
        return dict != null && dict.TryGetValue(key, out value) ? value : null;
    }

    public static bool GetBool(IDictionary<string, object> dict, string key, bool defaultValue)
    {
        return Get(dict, key) == null ? defaultValue : Parser.GetBool(dict, key);
    }

    public static long GetLong(IDictionary<string, object> dict, string key, long defaultValue)
    {
        return Parser.GetLong(dict, key, defaultValue);
    }

    public static string GetString(IDictionary<string, object> dict, string key, string defaultValue)
    {
        return Parser.GetString(dict, key, defaultValue);
    }

    public static Dictionary<string, object> GetDict(IDictionary<string, object> dict, string key, Dictionary<string, object> defaultValue)
    {
        return Get(dict, key) as Dictionary<string, object> ?? defaultValue;
    }

    public static List<object> GetListDict(IDictionary<string, object> dict, string key, List<object> defaultValue)
    {
        return Get(dict, key) as List<object> ?? defaultValue;
    }

    /// <summary>
    /// The enum member of that name, any case; an unknown or empty name gives the enum's default.
    /// </summary>
    public static T ParseEnumDefault<T>(string value) where T : struct
    {
        return Parser.ParseEnum<T>(value);
    }
}
