/*
 * Plays returning-player sessions through the fever, review, settings, help, news and serial-code
 * screens, each inside Sandbox.Run. Returning copies the cached first start, writes integer
 * overrides into the server's check_startup reply before launch, and waits for loading. Tests then
 * step frames or seconds through EnginePlayer, act on dialogs found under UIManager, and check the
 * open-dialog list, labels, prefs and stored user info. The serial-code test also counts the
 * requests the server recorded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Fever time, the review prompt, settings and help, news, the serial code.</summary>
public class SettingsTests
{
    /// <summary>A returning player with the server's settings changed (no fever unless given).</summary>
    static GameServer Returning(params (string, int)[] settings)
    {
        Sandbox.CopyFirstStart();
        GameServer server = Play.ServerKnowingTheStoredUser();
        // Fever is set off first, so a ("fevertime_interval", n) pair in settings overrides it.
        server.Data["check_startup"]["fevertime_interval"] = 0;
        foreach ((string key, int value) in settings)
        {
            server.Data["check_startup"][key] = value;
        }
        Play.Launch();
        Play.Until(Play.Loaded);
        return server;
    }


    static T Dialog<T>() where T : Component
    {
        // Finds only dialogs currently instantiated under UIManager, and returns null when none of
        // type T is there.
        return UIManager.Instance.GetComponentInChildren<T>();
    }

    static bool Showing(DialogName name)
    {
        return UIManager.Instance.ShowingDialogList.Contains(name);
    }

    static void SetLevel(int level)
    {
        // Review prompts wait for level 5, so tests raise the stored level before the rooms that
        // should ask.
        UserInfo info = UserInfoService.GetUserInfo();
        info.Level = level;
        UserInfoService.SaveUserInfo(info);
    }

    [Fact]
    public void AFeverDueWhenTheOpeningIsSkippedStartsInTheRoomItsConfirmCountsDownRecordsTheTimeAndTheReviewFollows()
    {
        Sandbox.Run(() =>
        {
            // A fever interval of 1 makes a fever due at start. review_end_fevertime 1 lets the
            // review follow this first fever's end.
            Returning(("fevertime_interval", 1), ("review_end_fevertime", 1));
            Play.SkipOpening(Play.EnterOpening());
            Play.Until(() => TimeManager.Instance.IsFeverTime, 10);

            Assert.True(RoomManager.Instance.naviCharacter.activeSelf);
            Assert.True(Showing(DialogName.UIFeverConfirm));
            UIFeverConfirmHandler confirm = Dialog<UIFeverConfirmHandler>();
            // One second into the confirm, its countdown reads 9.
            EnginePlayer.Seconds(1f);
            Assert.Equal("9", confirm.lblNum.text);
            Assert.StartsWith("フィーバータイム終了まで", UserInfoUI.Instance.lblFeverTimeLabel.text);

            // During fever the festival item is refused with a conversation instead of its confirm
            // dialog.
            RoomManager.Instance.UseFestival();
            Assert.True(Showing(DialogName.UIConversation));
            Assert.False(Showing(DialogName.UIConfirmUseFestival));

            // 10.5 more seconds carries the fever past its end, which closes the confirm, hides
            // the navigator and clears the label.
            EnginePlayer.Seconds(10.5f);
            Assert.False(Showing(DialogName.UIFeverConfirm));
            Assert.False(TimeManager.Instance.IsFeverTime);
            Assert.False(RoomManager.Instance.naviCharacter.activeSelf);
            Assert.Equal(string.Empty, UserInfoUI.Instance.lblFeverTimeLabel.text);
            long now = Parser.JavaTimestampFromDateTime(System.DateTime.Now);
            // The range 0 to 5000 lets the stored end stamp trail the current one slightly but
            // never lie ahead of it.
            Assert.InRange(now - UserInfoService.GetUserInfo().LastFeverTime, 0, 5000);
            Assert.True(Showing(DialogName.UIReview));
            Assert.Equal("End Fever Time", UIReviewHandler.reviewSource);
            // Forty more frames show that the fever does not start again straight after the
            // review.
            EnginePlayer.Frames(40);
            Assert.False(TimeManager.Instance.IsFeverTime);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheReviewAsksAfterTheServersNumberOfEmptyRoomsAndAGrantedReviewRewardsOnce()
    {
        Sandbox.Run(() =>
        {
            // review_no_tsukumon 2: the second empty main room at level 5 asks for a review, and
            // the first does not.
            Returning(("review_no_tsukumon", 2));
            SetLevel(5);
            Play.GoTo(Scene.RoomMain);
            Assert.True(RoomManager.Instance.noTsukumon.activeSelf);
            EnginePlayer.Seconds(3.5f);
            Assert.False(Showing(DialogName.UIReview));

            Play.GoTo(Scene.RoomMain);
            EnginePlayer.Seconds(3.5f);
            Assert.True(Showing(DialogName.UIReview));
            int points = UserInfoService.GetUserInfo().Point;
            Dialog<UIReviewHandler>().Review();
            Assert.Contains(EnginePlayer.OpenedURLs, u => u.StartsWith("market://details"));
            EnginePlayer.Seconds(0.5f);
            Assert.False(Showing(DialogName.UIReview));

            // Two pause-and-resume cycles with a frame each stand for leaving to the store and
            // coming back. The 100-point reward is paid once, with a conversation.
            for (int i = 0; i < 2; i++)
            {
                EnginePlayer.Pause(true);
                EnginePlayer.Pause(false);
                EnginePlayer.Frame();
            }
            Assert.Equal(points + 100, UserInfoService.GetUserInfo().Point);
            Assert.True(Showing(DialogName.UIConversation));
            Assert.True(GameConfig.Instance.isReviewed);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheReviewWaitsForLevelFiveCountsRoomMovesAndNeverShowAgainStopsIt()
    {
        Sandbox.Run(() =>
        {
            // At the level set by the first start, even an empty room with review_no_tsukumon 1
            // must not ask.
            Returning(("review_no_tsukumon", 1), ("review_move_room", 2), ("move_room_ad_interval", 10));
            Play.GoTo(Scene.RoomMain);
            EnginePlayer.Seconds(3.5f);
            Assert.False(Showing(DialogName.UIReview));

            SetLevel(5);
            // The second move asks, once the new room has loaded.
            RoomManager.Instance.MoveRoomKitchen();
            Play.Until(() => Navigator.CurrentScene == Scene.RoomKitchen);
            EnginePlayer.Frames(2);
            Assert.False(Showing(DialogName.UIReview));
            RoomManager.Instance.MoveRoomMain();
            Play.Until(() => Navigator.CurrentScene == Scene.RoomMain);
            EnginePlayer.Frames(2);
            Assert.True(Showing(DialogName.UIReview));
            Assert.Equal("Move Room", UIReviewHandler.reviewSource);

            // NeverShowAgain stores "on" under dont_show_review. After that, the empty room, which
            // would ask with review_no_tsukumon 1, stays silent.
            Dialog<UIReviewHandler>().NeverShowAgain();
            EnginePlayer.Seconds(0.5f);
            Assert.Equal("on", PlayerPrefs.GetString("dont_show_review"));
            Play.GoTo(Scene.RoomMain);
            EnginePlayer.Seconds(3.5f);
            Assert.False(Showing(DialogName.UIReview));
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void SoundOffInTheSettingsIsSavedMutesTheMusicAndShowsOffWhenTheyOpenAgain()
    {
        Sandbox.Run(() =>
        {
            Returning();
            Play.GoTo(Scene.RoomMain);
            RoomManager.Instance.ShowSetting();
            UISetting setting = Dialog<UISetting>();
            Assert.Equal("ON", setting.soundToggle.lbl.text);
            Assert.False(setting.btnEnding.isEnabled);

            // Clicking the toggle saves "off" under bgm, clears the config flag and mutes the
            // music source at once.
            Play.Click(setting.soundToggle.gameObject);
            Assert.Equal("off", PlayerPrefs.GetString("bgm"));
            Assert.False(GameConfig.Instance.bgmOn);
            Assert.True(AudioManager.Instance.BGMSource.mute);
            setting.Hide();
            EnginePlayer.Seconds(1f);

            // The reopened dialog reads the saved value, so the toggle and its label start off.
            RoomManager.Instance.ShowSetting();
            setting = Dialog<UISetting>();
            Assert.False(setting.soundToggle.Value);
            Assert.Equal("OFF", setting.soundToggle.lbl.text);
            setting.Hide();
            EnginePlayer.Seconds(0.5f);

            RoomManager.Instance.ShowHelp();
            Assert.True(Showing(DialogName.UIHelp));
            Dialog<UIHelp>().Hide();
            EnginePlayer.Seconds(0.5f);
            Assert.False(Showing(DialogName.UIHelp));
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheNewsListMarksUnreadNewsAndViewingOneOpensItsPageAndMarksItRead()
    {
        Sandbox.Run(() =>
        {
            Returning();
            Play.GoTo(Scene.RoomMain);
            RoomManager.Instance.ShowSetting();
            // Opening the news closes the settings dialog; closing the news later brings settings
            // back.
            Dialog<UISetting>().ShowNews();
            EnginePlayer.Seconds(0.5f);
            Assert.False(Showing(DialogName.UISetting));
            UINewsHandler handler = Dialog<UINewsHandler>();
            UINewsItem item = Assert.Single(handler.newsGrid.GetComponentsInChildren<UINewsItem>());
            Assert.Equal("サービス開始のお知らせ", item.lblTitle.text);
            Assert.True(item.newMark.activeSelf);
            Assert.True(NewsService.GetUserNews(1).IsNew);

            // Clicking an item opens its page with the current session in a dialog webview, shows
            // the content panel, and marks the news read in storage.
            Play.Click(item.gameObject);
            Assert.Contains("[AndroidInterface] OpenDialogWebview https://api.game.example/web/news?id=1&ss=" + APIHelper.currentSession, EnginePlayer.Log);
            Assert.True(handler.newsContent.activeSelf);
            Assert.Equal("サービス開始のお知らせ", handler.lblTitle.text);
            Assert.False(NewsService.GetUserNews(1).IsNew);

            handler.Close();
            EnginePlayer.Seconds(1f);
            Assert.True(Showing(DialogName.UISetting));
            Dialog<UISetting>().ShowNews();
            EnginePlayer.Seconds(0.5f);
            // The list is rebuilt on reopening, and the read news no longer shows its mark.
            item = Dialog<UINewsHandler>().newsGrid.GetComponentsInChildren<UINewsItem>().Single();
            Assert.False(item.newMark.activeSelf);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    /// <summary>The code typed in the input panel and sent; the reply has come when a result panel shows.</summary>
    static void Verify(UISerialCodeHandler dialog, string code)
    {
        // Going back to the input panel first lets this run again after an earlier result. The
        // true argument finds the input even when it is inactive.
        dialog.ReturnInputCode();
        dialog.serialCode.GetComponentInChildren<UIInput>(true).value = code;
        dialog.VerifyCode();
        // The limit of 100 ends the wait if neither result panel appears.
        Play.Until(() => dialog.inputComplete.activeSelf || dialog.inputError.activeSelf, 100);
    }

    [Fact]
    public void AnotherPlayersInviteCodeGivesTheRewardItemOnceAndAWrongOrReusedCodeShowsTheError()
    {
        Sandbox.Run(() =>
        {
            GameServer server = Returning();
            // Another user whose invite code is FRIEND01, which the server is expected to accept
            // once from this player.
            server.Users["200001"] = new GameServer.User { UserId = "200001", DeviceId = "other", InviteCode = "FRIEND01" };
            UIManager.Instance.ShowDialog(DialogName.UISerialCode, new System.Collections.Generic.Dictionary<string, object> { { "input", true }, { "news", null } });
            UISerialCodeHandler dialog = Dialog<UISerialCodeHandler>();

            Verify(dialog, "WRONG123");
            Assert.True(dialog.inputError.activeSelf);
            // A wrong code grants nothing, so no user item with id 2 exists.
            Assert.Null(CRUDFactory.GetCRUDByType<UserItemCrud>().FindById(2));
            Verify(dialog, "FRIEND01");
            Assert.True(dialog.inputComplete.activeSelf);
            Assert.Equal(3, CRUDFactory.GetCRUDByType<UserItemCrud>().FindById(2).RemainUseTimes);
            // Reusing the accepted code shows the error. The request count of 3 shows that all
            // three codes reached the server.
            Verify(dialog, "FRIEND01");
            Assert.True(dialog.inputError.activeSelf);
            Assert.Equal(3, server.Requests.Count(r => r.Path == "/api/invitation/input_code"));
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
