using System;
using System.Collections.Generic;

/// <summary>
/// Like Parser, over any IDictionary, and every read names its default: a null dictionary, a
/// missing key or a value of another kind gives the default.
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
        object value = Get(dict, key);
        if (value is bool)
        {
            return (bool)value;
        }
        if (value is string)
        {
            string s = (string)value;
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
        if (value is long || value is int || value is double)
        {
            return Convert.ToDouble(value) != 0;
        }
        return defaultValue;
    }

    public static long GetLong(IDictionary<string, object> dict, string key, long defaultValue)
    {
        object value = Get(dict, key);
        long parsed;
        if (value is long || value is int || value is double)
        {
            return Convert.ToInt64(value);
        }
        if (value is string && long.TryParse((string)value, out parsed))
        {
            return parsed;
        }
        return defaultValue;
    }

    public static string GetString(IDictionary<string, object> dict, string key, string defaultValue)
    {
        object value = Get(dict, key);
        return value == null ? defaultValue : value.ToString();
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
