// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms):
// the player is never signed in (only a test's own AcceptSignInForTest lets sign-in succeed), so
// every call is logged and answers whether the player is signed in.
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

    /// <summary>The local user of every platform here: sign-in fails unless a test accepts it.</summary>
    internal sealed class LocalUser : ILocalUser
    {
        internal static readonly LocalUser Instance = new LocalUser();

        /// <summary>Tests only: sign-ins from now on succeed.</summary>
        internal static bool AcceptSignInForTest;

        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = AcceptSignInForTest;
            Debug.Log("[Social] Authenticate:" + Social.State);
            if (callback != null) callback(authenticated);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active != null ? Active.localUser : LocalUser.Instance; } }

        internal static string State { get { return localUser.authenticated ? " signed in" : " not signed in"; } }

        public static void ShowAchievementsUI() { Debug.Log("[Social] ShowAchievementsUI:" + State); }

        public static void ShowLeaderboardUI() { Debug.Log("[Social] ShowLeaderboardUI:" + State); }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[Social] ReportScore " + board + " " + score + ":" + State);
            if (callback != null) callback(localUser.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("[Social] ReportProgress " + achievementID + " " + progress + ":" + State);
            if (callback != null) callback(localUser.authenticated);
        }
    }
}
