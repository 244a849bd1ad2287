// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms):
// the player is never signed in, so every call is logged and answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    /// <summary>The local user of every platform here: sign-in always fails.</summary>
    internal sealed class SignedOutUser : ILocalUser
    {
        internal static readonly SignedOutUser Instance = new SignedOutUser();

        public bool authenticated { get { return false; } }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("[Social] Authenticate: not signed in");
            if (callback != null) callback(false);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active != null ? Active.localUser : SignedOutUser.Instance; } }

        public static void ShowAchievementsUI() { Debug.Log("[Social] ShowAchievementsUI: not signed in"); }

        public static void ShowLeaderboardUI() { Debug.Log("[Social] ShowLeaderboardUI: not signed in"); }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[Social] ReportScore " + board + " " + score + ": not signed in");
            if (callback != null) callback(false);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("[Social] ReportProgress " + achievementID + " " + progress + ": not signed in");
            if (callback != null) callback(false);
        }
    }
}
