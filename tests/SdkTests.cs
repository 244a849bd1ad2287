/*
 * Drives the game's outside-service paths (leaderboard sign-in and achievements, in-room video
 * recording, the offer wall, interstitials and analytics hits) and checks them mostly through the
 * lines the engine layer writes to EnginePlayer.Log, plus prefs and UI state. Each test body runs
 * inside Sandbox.Run, so it starts a fresh program over an empty data folder. InRoom then copies
 * the cached first start, edits the server's check_startup reply before launch, and walks to the
 * main room. The helpers read singletons such as UIManager and RoomManager, which live only for
 * that sandboxed run.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Kayac.Lobi.SDK;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>Ranking, video recording, the offer wall and ads, analytics.</summary>
public class SdkTests
{
    /// <summary>A returning player (no fever) with the server's check-startup settings changed, in the main room.</summary>
    static GameServer InRoom(Action<JsonNode> settings = null, params string[] sdksOff)
    {
        // Filling the fresh data folder before the server and the launch makes this start a
        // returning player rather than a first start.
        Sandbox.CopyFirstStart();
        // The returned server's Data is edited below, before Launch, so the startup reply the game
        // fetches already carries the changes.
        GameServer server = Play.ServerKnowingTheStoredUser();
        JsonNode startup = server.Data["check_startup"];
        // An interval of 0 gives the summary's "no fever" start; SettingsTests sets 1 to make a
        // fever due.
        startup["fevertime_interval"] = 0;
        foreach (JsonNode sdk in startup["sdk_settings"].AsArray())
        {
            // Only entries whose sdk_type is named in sdksOff are switched off. An empty sdksOff
            // leaves every switch as the server sends it, and a name with no matching entry
            // changes nothing.
            if (sdksOff.Contains((string)sdk["sdk_type"])) sdk["active"] = false;
        }
        // The callback runs after the fixed edits, so it can override the fever interval or any
        // sdk switch set above.
        if (settings != null) settings(startup);
        // Launch comes after all edits; the test waits for loading before moving to the main room,
        // where the ranking, recording and wall entry points are.
        Play.Launch();
        Play.Until(Play.Loaded);
        Play.GoTo(Scene.RoomMain);
        return server;
    }

    /// <summary>
    /// Overwrites the stored level and points. Ranking reads them later when choosing which
    /// achievements and which score to report.
    /// </summary>
    static void SetUser(int level, int points)
    {
        UserInfo info = UserInfoService.GetUserInfo();
        info.Level = level;
        info.Point = points;
        UserInfoService.SaveUserInfo(info);
    }

    /// <summary>
    /// A prefix match against every log line. Tests clear EnginePlayer.Log first when a check must
    /// see only lines written after that point.
    /// </summary>
    static bool Logged(string start)
    {
        return EnginePlayer.Log.Any(l => l.StartsWith(start));
    }

    static bool Showing(DialogName name)
    {
        return UIManager.Instance.ShowingDialogList.Contains(name);
    }

    static string LoginLabel(UIGameplayServiceHandler dialog)
    {
        // The login button shows its state only through its child label's text, which these tests
        // compare between the signed-out and signed-in values.
        return dialog.btnLogin.GetComponentInChildren<UILabel>().text;
    }

    /// <summary>A creature appears at once and six taps catch it.</summary>
    static void CatchOne()
    {
        // Setting the main room's counter to 0.5 is what makes a creature due at once. The wait
        // then polls with a limit of 200 until a controller exists.
        TimeManager.Instance.GetCounter(RoomType.ROOM_MAIN).CurrentTsuTime = 0.5f;
        Play.Until(() => UnityEngine.Object.FindObjectsOfType<TsukumonController>().Length > 0, 200);
        TsukumonController creature = UnityEngine.Object.FindObjectsOfType<TsukumonController>()[0];
        for (int i = 0; i < 6; i++)
        {
            // A sent OnMouseDown counts as one tap. The frame after each tap lets the controller
            // react before the next one.
            creature.gameObject.SendMessage("OnMouseDown");
            EnginePlayer.Frame();
        }
        // Unity's overloaded == reports a destroyed object as null, so this passes only if the six
        // taps destroyed the caught creature.
        Assert.True(creature == null);
    }

    [Fact]
    public void RankingAtLevel12ReportsTheReachedAchievementsAndOpensTheDialogWhereLoginFlipsTheFlagAndTheLabel()
    {
        Sandbox.Run(() =>
        {
            InRoom();
            // Level 12 with 1500 points is expected to reach exactly three achievements: the
            // level-2 one, the level-12 one and the 1000-point one.
            SetUser(12, 1500);
            UserInfoUI.Instance.Ranking();
            Assert.True(Showing(DialogName.UIGameplayService));
            UIGameplayServiceHandler dialog = UIManager.Instance.GetComponentInChildren<UIGameplayServiceHandler>();
            Assert.Equal("ログイン", LoginLabel(dialog));
            Assert.False(dialog.btnLeaderboard.isEnabled);
            // Before sign-in, Ranking only logs the unauthenticated state and reports no
            // achievement or score.
            Assert.True(Logged("Social.localUser.authenticated = false"));
            Assert.False(Logged("[Social] Report"));

            // With this flag set, the next sign-in is expected to succeed, as the asserts after
            // Login require.
            LocalUser.AcceptSignInForTest = true;
            dialog.Login();
            Assert.True(GooglePlayGamesManager.Instance.IsAlreadyLoginGoogle);
            Assert.Equal(1, PlayerPrefs.GetInt("TSUKUMON_GOOGLE_LOGIN"));
            Assert.Equal("ログアウト", LoginLabel(dialog));
            Assert.True(dialog.btnLeaderboard.isEnabled && dialog.btnAchievement.isEnabled);
            Assert.True(Logged("[GA] event category=Leader Board action=Login to Leader Board"));
            // Hiding the dialog and waiting a second lets it close fully before Ranking opens it
            // again.
            UIManager.Instance.HideDialog(DialogName.UIGameplayService);
            EnginePlayer.Seconds(1f);

            // Now that the player is signed in, Ranking reports before the dialog opens.
            UserInfoUI.Instance.Ranking();
            Assert.True(Showing(DialogName.UIGameplayService));
            // Each progress line has the id as its third space-separated word. For "[Social]
            // ReportProgress YOUR_ACHIEVEMENT_LV2_ID …", Split(' ')[2] yields the id. The array
            // keeps log order, so the Equal below also checks the order of the reports.
            string[] reported = EnginePlayer.Log.Where(l => l.StartsWith("[Social] ReportProgress")).Select(l => l.Split(' ')[2]).ToArray();
            Assert.Equal(new[] { "YOUR_ACHIEVEMENT_LV2_ID", "YOUR_ACHIEVEMENT_LV12_ID", "YOUR_ACHIEVEMENT_POINT_1000_ID" }, reported);
            Assert.True(Logged("[Social] ReportScore YOUR_LEADERBOARD_ID 1500: signed in"));

            // The dialog is looked up again because the reopened dialog is not assumed to be the
            // same component as before.
            dialog = UIManager.Instance.GetComponentInChildren<UIGameplayServiceHandler>();
            Assert.Equal("ログアウト", LoginLabel(dialog));
            // Login while signed in acts as sign-out: it clears the saved flag, resets the label
            // and disables the achievement button.
            dialog.Login();
            Assert.False(Social.localUser.authenticated);
            Assert.Equal(0, PlayerPrefs.GetInt("TSUKUMON_GOOGLE_LOGIN"));
            Assert.Equal("ログイン", LoginLabel(dialog));
            Assert.False(dialog.btnAchievement.isEnabled);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheSavedFlagSignsInSilentlyAtStartAndARefusedLoginClearsIt()
    {
        Sandbox.Run(() =>
        {
            // The copy is the only first-start data. The two restarts below reuse this folder with
            // fresh statics.
            Sandbox.CopyFirstStart();
            GooglePlayGamesManager.Instance.IsAlreadyLoginGoogle = true;
            // Saving the prefs lets the flag outlive the in-memory state that each restart
            // discards.
            PlayerPrefs.Save();
            // Restart reloads the program over the same data, so only what was saved survives.
            // This sign-in is accepted and should happen on its own from the saved flag.
            Sandbox.Restart(() =>
            {
                LocalUser.AcceptSignInForTest = true;
                Play.ServerKnowingTheStoredUser();
                Play.Launch();
                Play.Until(Play.Loaded);
                Play.Until(() => Social.localUser.authenticated, 100);
                Assert.True(Logged("[Social] Authenticate: signed in"));
            });
            // This second restart has fresh statics again and does not set AcceptSignInForTest, so
            // the silent sign-in is expected to be refused.
            Sandbox.Restart(() =>
            {
                Play.ServerKnowingTheStoredUser();
                Play.Launch();
                Play.Until(Play.Loaded);
                Play.Until(() => Logged("[Social] Authenticate: not signed in"), 100);
                // The silent sign-in's failure leaves the flag; a refused Login clears it.
                Assert.True(GooglePlayGamesManager.Instance.IsAlreadyLoginGoogle);
                // The nullable result starts null, and xUnit's Assert.False fails on null. The
                // check therefore also proves the callback ran before Login returned.
                bool? result = null;
                GooglePlayGamesManager.Instance.Login(ok => result = ok);
                Assert.False(result);
                Assert.False(GooglePlayGamesManager.Instance.IsAlreadyLoginGoogle);
                Assert.Empty(EnginePlayer.Exceptions);
            });
        });
    }

    [Fact]
    public void ARecordingCountsItsTimeRefusesRoomMovesOffersThePostOnStopAndPausingStopsIt()
    {
        Sandbox.Run(() =>
        {
            InRoom();
            RoomManager room = RoomManager.Instance;
            Assert.True(room.recordButton.activeSelf);
            room.OnTapRecordLobi();
            Assert.True(room.IsCapturing() && LobiRecBridge.capturing);
            // The bridge's capture settings are expected to be: mic on, mic volume 1, game sound
            // at 0.2, and a capture rate of 2.
            Assert.Equal((true, 1f, 0.2f, 2), (LobiRecBridge.micEnabled, LobiRecBridge.micVolume, LobiRecBridge.gameSoundVolume, LobiRecBridge.capturePerFrame));
            Assert.True(room.sprRecording.enabled);
            Assert.Equal("00:00", room.lbRecordTime.text);
            // After one second, recordedTime is at least 1, and the label formats it with D2; 1
            // gives "00:01".
            System.Threading.Thread.Sleep(1100);
            EnginePlayer.Frame();
            Assert.True(RoomManager.recordedTime >= 1);
            Assert.Equal(string.Format("00:{0:D2}", RoomManager.recordedTime), room.lbRecordTime.text);

            // Moving rooms while capturing is refused. The scene stays RoomMain, a conversation
            // explains why, and capturing goes on.
            room.MoveRoomKitchen();
            EnginePlayer.Seconds(1f);
            Assert.Equal(Scene.RoomMain, Navigator.CurrentScene);
            Assert.True(Showing(DialogName.UIConversation));
            Assert.True(room.IsCapturing());

            // A second tap stops the recording, clears the time label and offers the post.
            room.OnTapRecordLobi();
            Assert.False(room.IsCapturing() || LobiRecBridge.capturing);
            Assert.Equal(string.Empty, room.lbRecordTime.text);
            Assert.False(room.sprRecording.enabled);
            Assert.True(Logged("[Lobi] PresentLobiPost"));

            // Clearing the log limits the no-post check below to what the pause writes.
            EnginePlayer.Log.Clear();
            room.OnTapRecordLobi();
            Assert.True(room.IsCapturing());
            // Pausing stops the capture without offering the post. Unpausing afterwards leaves the
            // engine running for the exception check.
            EnginePlayer.Pause(true);
            Assert.False(room.IsCapturing() || LobiRecBridge.capturing);
            Assert.False(room.sprRecording.enabled);
            Assert.False(Logged("[Lobi] PresentLobiPost"));
            EnginePlayer.Pause(false);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void ARecordingStopsItselfAfterFiveMinutesOfferingThePostAndWithoutItOnLeavingTheRoom()
    {
        Sandbox.Run(() =>
        {
            InRoom();
            RoomManager.Instance.OnTapRecordLobi();
            // 299 seconds is still under five minutes. The extra 1.1 seconds brings the total to
            // 300.1, past the limit, so the recording stops by itself and offers the post.
            EnginePlayer.Seconds(299f);
            Assert.True(RoomManager.Instance.IsCapturing());
            EnginePlayer.Seconds(1.1f);
            Assert.False(RoomManager.Instance.IsCapturing());
            Assert.True(Logged("[Lobi] PresentLobiPost"));

            EnginePlayer.Log.Clear();
            RoomManager.Instance.OnTapRecordLobi();
            // A fresh LoadLevelOnClick aimed at Top gives a way out of the room through the
            // ordinary click path. Leaving must stop the capture without offering the post.
            LoadLevelOnClick toTop = new GameObject("ToTop").AddComponent<LoadLevelOnClick>();
            toTop.scene = Scene.Top;
            Play.Click(toTop.gameObject);
            // Waiting until RoomManager.Instance is null as well as the scene change makes sure
            // the room's teardown has run before capture is checked.
            Play.Until(() => Navigator.CurrentScene == Scene.Top && RoomManager.Instance == null, 10);
            Assert.False(LobiRecBridge.capturing);
            Assert.False(Logged("[Lobi] PresentLobiPost"));
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheOfferWallOpensTheSettingsUrlWithTheSessionInTheWebViewAndTheArtBeaconsGoOut()
    {
        Sandbox.Run(() =>
        {
            InRoom(s =>
            {
                s["show_offer_wall"] = true;
                // The game is expected to append the current session to this URL, which the log
                // check below rebuilds.
                s["apply_promotion_url"] = Play.Server.Url + "/offerwall?session=";
            });
            // A session has to exist already, or the opened URL would end in an empty value.
            Assert.NotEmpty(APIHelper.currentSession);
            RoomManager.Instance.ShowOfferWall();
            Assert.True(Logged("[AndroidInterface] OpenFullWebview " + Play.Server.Url + "/offerwall?session=" + APIHelper.currentSession));
            Assert.True(Logged("[ART] initART"));
            Assert.True(Logged("[ART] main room visit"));
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TopSendsTheLoginHitWithTheFirstLaunchDimensionsOnceAndTheHitsOfACatchAreLogged()
    {
        // Top starts before check-startup has answered: the switches count as on.
        Sandbox.Run(() =>
        {
            // This first run skips the first-start copy, so Top runs a first launch. Its Login hit
            // carries the cd2 and cd3 dimensions; the returning player in the second run sends it
            // without cd2.
            Play.StartServer();
            Play.Launch();
            Play.Until(() => Logged("[GA] event category=Login"), 200);
            Assert.Contains(EnginePlayer.Log, l => l.StartsWith("[GA] event category=Login") && l.Contains("cd2=FreeUser cd3=Used No Item"));
        });
        Sandbox.Run(() =>
        {
            InRoom();
            Assert.Contains(EnginePlayer.Log, l => l.StartsWith("[GA] event category=Login") && !l.Contains("cd2="));
            // Clearing the log leaves only the hits written by the catch for the two checks that
            // follow.
            EnginePlayer.Log.Clear();
            CatchOne();
            Assert.True(Logged("[GA] event category=Point In action=Hunt Tsukumon"));
            Assert.True(Logged("[GA] timing category=Time to Hunt Tsukumon"));
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheSwitchesOffMuteAnalyticsRankingAdsAndArtWithoutTheWallAnInterstitialIsTriedAndApplyingOpensTheWallAndHidesRecording()
    {
        Sandbox.Run(() =>
        {
            // Four sdk types are off. The catch, Ranking and the wall must then write no
            // analytics, sign-in, ad or webview lines, and ART stays silent from launch on.
            InRoom(null, "GOOGLE_ANALYTICS", "GOOGLE_PLAY_GAMESERVICE", "ADFURIKUN", "ART_ADVERTISING");
            Assert.False(Logged("[ART]"));
            EnginePlayer.Log.Clear();
            CatchOne();
            UserInfoUI.Instance.Ranking();
            RoomManager.Instance.ShowOfferWall();
            // One more frame gives any dialog opened by Ranking or the wall time to appear before
            // the check.
            EnginePlayer.Frame();
            Assert.False(Showing(DialogName.UIGameplayService));
            Assert.DoesNotContain(EnginePlayer.Log, l => l.StartsWith("[GA]") || l.StartsWith("[Social]") || l.StartsWith("[Adfurikun]") || l.StartsWith("[AndroidInterface]"));
            Assert.Empty(EnginePlayer.Exceptions);
        });
        Sandbox.Run(() =>
        {
            // With all switches on and no apply flag set here, ShowOfferWall tries an interstitial
            // and opens no webview.
            InRoom();
            RoomManager.Instance.ShowOfferWall();
            Assert.True(Logged("[Adfurikun] ShowNormalInters"));
            Assert.False(Logged("[AndroidInterface] Open"));
        });
        Sandbox.Run(() =>
        {
            // With is_apply_app set, the wall opens a webview whose logged target starts with the
            // session, and the record button is hidden.
            InRoom(s => s["is_apply_app"] = true);
            RoomManager.Instance.ShowOfferWall();
            Assert.True(Logged("[AndroidInterface] OpenFullWebview " + APIHelper.currentSession));
            Assert.False(RoomManager.Instance.recordButton.activeSelf);
        });
    }
}
