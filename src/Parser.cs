/*
 * Every getter goes through Get, so a null dictionary, a null key, a missing key and a JSON null
 * all take the same fallback. GetInt, GetFloat and the list readers build on GetLong and
 * GetString, so they share those conversions.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads typed values out of parsed JSON (MiniJSON gives long, double, string, bool, lists and
/// dictionaries). A missing key or a null dictionary gives the default, an empty dictionary or an
/// empty list.
/// </summary>
public static class Parser
{
    private static object Get(IDictionary<string, object> dict, string key)
    {
        object value;
        // A key present with a null value also comes back null, so it is treated like a missing
        // key.
        if (dict == null || key == null || !dict.TryGetValue(key, out value))
        {
            return null;
        }
        return value;
    }

    public static bool GetBool(IDictionary<string, object> dict, string key)
    {
        object value = Get(dict, key);
        if (value is bool)
        {
            return (bool)value;
        }
        if (value is string)
        {
            string s = (string)value;
            // Only "1" and "true" in any case count as true; "0" or "yes" give false.
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
        if (value is long || value is int || value is double)
        {
            return Convert.ToDouble(value) != 0;
        }
        return false;
    }

    public static int GetInt(IDictionary<string, object> dict, string key)
    {
        // The long is cast to int, so a value outside the int range keeps only its low 32 bits:
        // 4294967297 reads as 1.
        return (int)GetLong(dict, key, 0);
    }

    public static long GetLong(IDictionary<string, object> dict, string key, long defaultValue = 0)
    {
        object value = Get(dict, key);
        if (value is long || value is int)
        {
            return Convert.ToInt64(value);
        }
        if (value is double || value is float)
        {
            // Fractions are cut toward zero: 2.9 gives 2, -2.9 gives -2.
            return (long)Convert.ToDouble(value);
        }
        long parsed;
        if (value is string && long.TryParse((string)value, out parsed))
        {
            return parsed;
        }
        double d;
        // Text that is not a whole number is tried as a decimal in the invariant culture: "12.7"
        // gives 12, "1e3" gives 1000.
        if (value is string && double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
        {
            return (long)d;
        }
        return defaultValue;
    }

    public static float GetFloat(IDictionary<string, object> dict, string key)
    {
        double d;
        // Going through GetString, a long 3 gives 3f, while a bool becomes "true", which does not
        // parse, so 0.
        return double.TryParse(GetString(dict, key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (float)d : 0f;
    }

    public static string GetString(IDictionary<string, object> dict, string key, string defaultValue = null)
    {
        object value = Get(dict, key);
        if (value == null)
        {
            return defaultValue;
        }
        if (value is bool)
        {
            return (bool)value ? "true" : "false";
        }
        if (value is double)
        {
            // The invariant culture keeps the decimal point a '.', so GetFloat can parse the text
            // back.
            return ((double)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        return value.ToString();
    }

    public static Dictionary<string, object> GetDict(IDictionary<string, object> dict, string key)
    {
        Dictionary<string, object> value = Get(dict, key) as Dictionary<string, object>;
        // A value that is not a dictionary, such as a list, gives a new empty dictionary that is
        // not stored back.
        return value ?? new Dictionary<string, object>();
    }

    public static List<object> GetListDict(IDictionary<string, object> dict, string key)
    {
        List<object> value = Get(dict, key) as List<object>;
        // When present, the caller gets the parsed list itself, not a copy.
        return value ?? new List<object>();
    }

    public static List<int> GetListInt(IDictionary<string, object> dict, string key)
    {
        List<int> list = new List<int>();
        foreach (long l in GetListLong(dict, key))
        {
            list.Add((int)l);
        }
        return list;
    }

    public static List<long> GetListLong(IDictionary<string, object> dict, string key)
    {
        List<long> list = new List<long>();
        object value = Get(dict, key);
        if (value is System.Collections.IEnumerable && !(value is string))
        {
            foreach (object o in (System.Collections.IEnumerable)value)
            {
                // Each element is wrapped in a one-key dictionary so GetLong's conversions apply:
                // "5" gives 5, 2.7 gives 2, null or a bool gives 0.
                Dictionary<string, object> holder = new Dictionary<string, object>();
                holder["v"] = o;
                list.Add(GetLong(holder, "v", 0));
            }
        }
        return list;
    }

    /// <summary>
    /// Matches the name without regard to case; an unknown or empty value gives the enum's default.
    /// </summary>
    public static T ParseEnum<T>(string value) where T : struct
    {
        return ParseEnum<T>(value, default(T));
    }

    public static T ParseEnum<T>(string value, T defaultValue) where T : struct
    {
        T result;
        // Enum.TryParse also accepts numeric text, so "2" gives the value 2 even if no member has
        // it.
        if (!string.IsNullOrEmpty(value) && Enum.TryParse<T>(value, true, out result))
        {
            return result;
        }
        return defaultValue;
    }

    /// <summary>
    /// Milliseconds since 1970-01-01 UTC, as Java's System.currentTimeMillis counts.
    /// </summary>
    public static long JavaTimestampFromDateTime(DateTime dateTime)
    {
        // A DateTime of unspecified kind is taken as local time; fractions of a millisecond are
        // cut off.
        return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    }
}
