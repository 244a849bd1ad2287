/*
 * Wraps Unity's Social API, backed by Google Play Games, in a singleton that signs the user in and
 * out, opens the achievement and leaderboard screens, posts scores and unlocks achievements. A
 * PlayerPrefs flag remembers whether the last interactive sign-in succeeded, so Init can sign in
 * silently on later launches. Init should run first because it makes PlayGamesPlatform the
 * Social.Active platform, which Logout casts to. The UI and reporting methods check
 * Social.localUser.authenticated and do nothing when signed out.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GooglePlayGamesManager
{
    /// <summary>
    /// PlayerPrefs key for the remembered sign-in flag, stored as 1 for signed in and 0 otherwise.
    /// </summary>
    private const string googleLoginPrefix = "TSUKUMON_GOOGLE_LOGIN";

    public GooglePlayGamesManager()
    {

    }

    /// <summary>
    /// Created on first read of Instance; the public constructor can still create other instances,
    /// which share the same PlayerPrefs flag.
    /// </summary>
    private static GooglePlayGamesManager _instance;

    public static GooglePlayGamesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GooglePlayGamesManager();
            }
            return _instance;
        }
    }


    /// <summary>
    /// Persists across launches, unlike Social.localUser.authenticated, which reflects only the
    /// current session.
    /// </summary>
    public bool IsAlreadyLoginGoogle
    {
        get
        {
            // GetInt returns 0 for a missing key, so a fresh install reads as not signed in.
            return PlayerPrefs.GetInt(googleLoginPrefix) == 1;
        }

        set
        {
            if (value == true)
                PlayerPrefs.SetInt(googleLoginPrefix, 1);
            else
                PlayerPrefs.SetInt(googleLoginPrefix, 0);
        }
    }

    public void Init()
    {
        Logger.d("init google play services");
        GooglePlayGames.PlayGamesPlatform.Activate();
        // Silent sign-in is tried only after an earlier successful Login; its result is ignored,
        // so a failure here leaves the flag set.
        if (IsAlreadyLoginGoogle && !Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
            });
        }
        else
        {
            Logger.d("IsAlreadyLoginGoogle = false");
        }
    }

    

    public bool isAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// The callback runs only when a sign-in is actually started: if the user is already
    /// authenticated, or Authenticate throws synchronously, callBack is never invoked.
    /// </summary>
    public void Login(System.Action<bool> callBack)
    {
        try
        {
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    // The flag is saved before callBack runs, so a callback that reads
                    // IsAlreadyLoginGoogle sees the new result.
                    IsAlreadyLoginGoogle = success;
                    callBack(success);
                });

                //## Google Analytics
                GAv3.getInstance().LogEvent(new EventHitBuilder().SetEventCategory("Leader Board").SetEventAction("Login to Leader Board").SetCustomDimension(1, Navigator.CurrentSceneName).SetCustomDimension(4, UserInfoService.GetIdString()));
            }
        }
        catch (System.Exception exp)
        {
            Logger.d("LoginOrLogout google play game error: " + exp.Message);
        }
    }

    public void Logout()
    {
        try
        {
            
            // The flag is cleared only when an active session is signed out; calling Logout while
            // signed out changes nothing.
            if (Social.localUser.authenticated)
            {
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
                IsAlreadyLoginGoogle = false;
            }
        }
        catch (System.Exception exp)
        {
            Logger.d("LoginOrLogout google play game error: " + exp.Message);
        }
    }

    public void ShowAchievementsUI()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    public void ShowLeaderboardUI()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void PostScoreToLeaderboard(long point)
    {
        if (Social.localUser.authenticated)
        {
            // The score is sent as given; the outcome is only logged, so a failed post is not
            // retried.
            Social.ReportScore(point, "YOUR_LEADERBOARD_ID", (bool success) => {
                Logger.d("PostScoreToLeaderboard = " + success);
            });
        }
    }

    /// <summary>
    /// Each argument is a completion fraction checked on its own: 1 or more reports that
    /// achievement as 100 percent complete, and anything below 1 reports nothing. For example,
    /// percentLv12 = 0.5 sends nothing, while 1.2 sends 100. Achievements that have already been
    /// reported are sent again on every qualifying call.
    /// </summary>
    public void UnlockAchievement(float percentLv2, float percentLv12, float percentLv27, float percentEnding, float percentPointOver1000, float percentPointOver10000, float percentPointOver100000)
    {
        if (Social.localUser.authenticated)
        {
            if (percentLv2 >= 1f)
            {
                Logger.d("<color=red>percentLv2: </color>");
                Social.ReportProgress("YOUR_ACHIEVEMENT_LV2_ID", 100.0f, (bool success) =>
                {
                    Logger.d("YOUR_ACHIEVEMENT_LV2_ID: " + success);
                });
            }

            if (percentLv12 >= 1f)
            {
                Logger.d("<color=red>percentLv12: </color>");
                Social.ReportProgress("YOUR_ACHIEVEMENT_LV12_ID", 100.0f, (bool success) =>
                {
                    Logger.d("YOUR_ACHIEVEMENT_LV12_ID: " + success);
                });
            }

            if (percentLv27 >= 1f)
            {
                Logger.d("<color=red>percentLv27: </color>");
                Social.ReportProgress("YOUR_ACHIEVEMENT_LV27_ID", 100.0f, (bool success) =>
                {
                    Logger.d("YOUR_ACHIEVEMENT_LV27_ID: " + success);
                });
            }

            if (percentEnding >= 1f)
            {
                Logger.d("<color=red>percentEnding: </color>");
                Social.ReportProgress("YOUR_ACHIEVEMENT_ENDING_ID", 100.0f, (bool success) =>
                {
                    Logger.d("YOUR_ACHIEVEMENT_ENDING_ID: " + success);
                });
            }

            if (percentPointOver1000 >= 1f)
            {
                Logger.d("<color=red>percentPointOver1000: </color>");
                Social.ReportProgress("YOUR_ACHIEVEMENT_POINT_1000_ID", 100.0f, (bool success) =>
                {
                    Logger.d("YOUR_ACHIEVEMENT_POINT_1000_ID: " + success);
                });
            }

            if (percentPointOver10000 >= 1f)
            {
                Logger.d("<color=red>percentPointOver10000: </color>");
                Social.ReportProgress("YOUR_ACHIEVEMENT_POINT_10000_ID", 100.0f, (bool success) =>
                {
                    Logger.d("YOUR_ACHIEVEMENT_POINT_10000_ID: " + success);
                });
            }

            if (percentPointOver100000 >= 1f)
            {
                Logger.d("<color=red>percentPointOver100000: </color>");
                Social.ReportProgress("YOUR_ACHIEVEMENT_POINT_100000_ID", 100.0f, (bool success) =>
                {
                    Logger.d("YOUR_ACHIEVEMENT_POINT_100000_ID: " + success);
                });
            }
        }
        else
        {
            Logger.d("Social.localUser.authenticated = false");
        }
    }
}
