// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class JsonParser
{
    public static bool GetBool(IDictionary<string, object> dict, string key, bool defaultValue)
    {
        throw new NotImplementedException();
    }

    public static long GetLong(IDictionary<string, object> dict, string key, long defaultValue)
    {
        throw new NotImplementedException();
    }

    public static string GetString(IDictionary<string, object> dict, string key, string defaultValue)
    {
        throw new NotImplementedException();
    }

    public static Dictionary<string, object> GetDict(IDictionary<string, object> dict, string key, Dictionary<string, object> defaultValue)
    {
        throw new NotImplementedException();
    }

    public static List<object> GetListDict(IDictionary<string, object> dict, string key, List<object> defaultValue)
    {
        throw new NotImplementedException();
    }

    public static T ParseEnumDefault<T>(string value) where T : struct
    {
        throw new NotImplementedException();
    }
}
