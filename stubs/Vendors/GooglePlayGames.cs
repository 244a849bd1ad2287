// Stand-in for the Google Play Games plugin (PlayGamesPlatform): the player is never signed in
// (unless a test accepts sign-in: UnityEngine.Social's stand-in).
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        /// <summary>Makes Play Games the platform behind UnityEngine.Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser { get { return LocalUser.Instance; } }

        public void SignOut()
        {
            LocalUser.Instance.authenticated = false;
            Debug.Log("[PlayGames] SignOut");
        }
    }
}
