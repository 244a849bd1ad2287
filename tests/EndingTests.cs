/*
 * Plays both endings through to the end from a level-39 player, set up by writing the user rows
 * directly through CRUDFactory. TapUntil taps one frame down and one frame up until a condition
 * holds and fails after a cap, which lets long scripted scenes run until a scene or line appears.
 * Choose takes Scene.Ending from its navigator through to a named choice. Each ending then checks
 * its PlayerPrefs flag, the navigator disappearing from RoomMain, and the replay buttons in the
 * settings.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The endings, from the navigator in the room to the replays in the settings.</summary>
public class EndingTests
{
    /// <summary>Taps, a frame down and a frame up, until done: they close each line once typed out.</summary>
    static void TapUntil(Func<bool> done, int taps = 3000)
    {
        // The condition is checked before each tap, so nothing is tapped if it already holds; the
        // assert fails once i reaches the cap, 3000 by default and 6000 for the longer runs.
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < taps, "still waiting after " + taps + " taps");
            EnginePlayer.Press(new Vector3(640, 360, 0));
            EnginePlayer.Frame();
            EnginePlayer.Release();
            EnginePlayer.Frame();
        }
    }


    /// <summary>The conversation box's text, null while none is shown.</summary>
    static string Line()
    {
        UIConversationHandler box = UIManager.Instance.GetComponentInChildren<UIConversationHandler>();
        // It does not wait for typing, so TapUntil can compare against the text that is showing
        // now, even mid-line.
        return box == null ? null : box.lblContent.text;
    }

    /// <summary>The line the conversation box shows once typed out.</summary>
    static string Page()
    {
        UIConversationHandler box = null;
        // The box found is kept through the assignment inside the lambda, so the text returned
        // comes from the same box that was waited on.
        Play.Until(() => (box = UIManager.Instance.GetComponentInChildren<UIConversationHandler>()) != null && !box.effect.isActive, 200);
        return box.lblContent.text;
    }

    static UISetting Settings()
    {
        RoomManager.Instance.ShowSetting();
        return UIManager.Instance.GetComponentInChildren<UISetting>();
    }

    /// <summary>Scene.Ending: the first talk, three taps on the navigator, the second talk, then the choice.</summary>
    static void Choose(string choice)
    {
        Play.Until(() => EndingController.Instance != null && EndingController.Instance.naviEnding.activeSelf, 10);
        EndingController ending = EndingController.Instance;
        // The first talk goes on until the character40 object appears.
        TapUntil(() => ending.character40.gameObject.activeSelf);
        for (int i = 0; i < 3; i++)
        {
            // OnMouseDown is sent directly, one frame apart for each of the three, instead of
            // pressing on screen.
            ending.character40.gameObject.SendMessage("OnMouseDown");
            EnginePlayer.Frame();
        }
        TapUntil(() => ending.selectEnding.activeSelf);
        // The choice is the child of selectEnding named by the argument: Ending1, Ending2 or
        // Ending3.
        Play.Click(ending.selectEnding.transform.Find(choice).gameObject);
    }

    [Fact]
    public void AtLevel39WithAllCaughtTheNavigatorLeadsToTheEndingWhoseFirstChoiceToursTheRoomsAndTheOthersReturnWithTheirLines()
    {
        Sandbox.Run(() =>
        {
            Play.Returning();
            UserInfo info = UserInfoService.GetUserInfo();
            info.Level = 39;
            UserInfoService.SaveUserInfo(info, false);
            UserTsukumonCrud caught = CRUDFactory.GetCRUDByType<UserTsukumonCrud>();
            // Creatures 1 to 39 are each caught once and 40 is not; after the first ending, 40 is
            // among the last unlocked.
            for (int id = 1; id <= 39; id++)
            {
                caught.Insert(new UserTsukumon(id) { HuntedTimes = 1 }, false);
            }
            Play.GoTo(Scene.RoomMain);
            Assert.True(RoomManager.Instance.endingNavi.activeSelf);

            RoomManager.Instance.endingNavi.SendMessage("OnMouseDown");
            Choose("Ending1");
            Play.Until(() => FinalEndingController.Instance != null, 10);
            // The first choice tours EndingRM, EndingRK and EndingRE, then FinalEnding, and
            // finally returns to Top.
            TapUntil(() => Navigator.CurrentScene == Scene.EndingRM);
            Assert.Equal("ちゃわん", Page());
            // EndingRM shows exactly one creature model, next to the line ちゃわん.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<TsukumonAnim>());
            Play.Until(() => Navigator.CurrentScene == Scene.EndingRK, 1000);
            Play.Until(() => Navigator.CurrentScene == Scene.EndingRE, 1000);
            Play.Until(() => Navigator.CurrentScene == Scene.FinalEnding, 1000);
            TapUntil(() => Navigator.CurrentScene == Scene.Top);
            Assert.Equal("on", PlayerPrefs.GetString("play_ending"));
            Assert.Contains(40, CRUDFactory.GetCRUDByModel<UserInfo>().FindById(1).LastUnlockedTsukumon);
            Assert.Empty(EnginePlayer.Exceptions);

            // Played: the navigator is gone, the settings replay the ending.
            Play.GoTo(Scene.RoomMain);
            Assert.False(RoomManager.Instance.endingNavi.activeSelf);
            UISetting settings = Settings();
            // With only the normal ending played, the souvenir replay stays disabled.
            Assert.False(settings.btnSouEnding.isEnabled);
            Play.Click(settings.btnEnding.gameObject);
            Choose("Ending2");
            TapUntil(() => Navigator.CurrentScene == Scene.RoomMain, 6000);
            // The second choice returns to RoomMain with the lines of GameConst.Ending1Message,
            // and the third with those of Ending2Message.
            Assert.Equal(GameConst.Ending1Message[0], Page());
            TapUntil(() => Line() == GameConst.Ending1Message[1]);

            settings = Settings();
            Play.Click(settings.btnEnding.gameObject);
            Choose("Ending3");
            TapUntil(() => Navigator.CurrentScene == Scene.RoomMain, 6000);
            Assert.Equal(GameConst.Ending2Message[0], Page());
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void AtLevel39WithEverySouvenirTheNavigatorLeadsToTheSouvenirEndingWhichIsSavedAndThenReplayed()
    {
        Sandbox.Run(() =>
        {
            Play.Returning();
            UserInfo info = UserInfoService.GetUserInfo();
            info.Level = 39;
            UserInfoService.SaveUserInfo(info, false);
            UserSouvenirCurd unlocked = CRUDFactory.GetCRUDByType<UserSouvenirCurd>();
            foreach (Souvenir souvenir in CRUDFactory.GetCRUDByModel<Souvenir>().GetAll())
            {
                // One UserSouvenir for every Souvenir in the table, so all of them count as
                // unlocked.
                unlocked.Insert(new UserSouvenir { Id = souvenir.Id }, false);
            }
            Play.GoTo(Scene.RoomMain);
            Assert.True(RoomManager.Instance.endingNavi.activeSelf);

            RoomManager.Instance.endingNavi.SendMessage("OnMouseDown");
            Play.Until(() => SouvenirEnding.Instance != null, 10);
            TapUntil(() => Navigator.CurrentScene == Scene.RoomMain, 6000);
            // The souvenir ending is recorded under play_sou_ending, separately from play_ending.
            Assert.Equal("on", PlayerPrefs.GetString("play_sou_ending"));
            EnginePlayer.Frame();
            // One frame after returning, the room's navigator is already hidden.
            Assert.False(RoomManager.Instance.endingNavi.activeSelf);
            UISetting settings = Settings();
            // Here it is the normal ending's replay that stays disabled, while the souvenir replay
            // loads Scene.SouvenirEnding.
            Assert.False(settings.btnEnding.isEnabled);
            Play.Click(settings.btnSouEnding.gameObject);
            Play.Until(() => Navigator.CurrentScene == Scene.SouvenirEnding, 10);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
