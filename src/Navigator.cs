using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads scenes by the Scene enum and carries parameters to the next scene as key/value pairs. A
/// load without parameters clears them.
/// </summary>
public static class Navigator
{
    public static Scene currentScene = Scene.Loading;
    private static Scene beforeScene = Scene.Loading;
    private static Dictionary<string, object> parameters = new Dictionary<string, object>();

    public static Scene CurrentScene
    {
        get { return currentScene; }
    }

    public static Scene BeforeScene
    {
        get { return beforeScene; }
    }

    public static string CurrentSceneName
    {
        get { return currentScene.ToString(); }
    }

    public static void LoadScene(Scene scene)
    {
        LoadScene(scene, new object[0]);
    }

    /// <summary>
    /// Parameters come in pairs: a string key, then its value.
    /// </summary>
    public static void LoadScene(Scene scene, params object[] pairs)
    {
        parameters = new Dictionary<string, object>();
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            parameters[pairs[i].ToString()] = pairs[i + 1];
        }
        beforeScene = currentScene;
        currentScene = scene;
        Logger.d("[Navigator] " + beforeScene + " -> " + scene);
        Application.LoadLevel(scene.ToString());
    }

    public static object GetParams(string key, bool remove = false)
    {
        object value;
        if (!parameters.TryGetValue(key, out value))
        {
            return null;
        }
        if (remove)
        {
            parameters.Remove(key);
        }
        return value;
    }

    public static void SetParams(string key, object value)
    {
        parameters[key] = value;
    }

    /// <summary>
    /// Posts the player's points to the leaderboard.
    /// </summary>
    public static void ReportRanking()
    {
        RankingManager.reportScore(UserInfoService.GetUserInfo().Point);
    }
}
