// Stand-in for the Google Play Games plugin (PlayGamesPlatform): the player is never signed in.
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

        public ILocalUser localUser { get { return SignedOutUser.Instance; } }

        public void SignOut() { Debug.Log("[PlayGames] SignOut"); }
    }
}
