using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The opening tutorial and the first-time guidance in the main room.</summary>
public class TutorialTests
{
    static void Tap()
    {
        EnginePlayer.Press(new Vector3(640, 360, 0));
        EnginePlayer.Frame();
        EnginePlayer.Release();
        EnginePlayer.Frame();
    }

    static UIConversationHandler Box()
    {
        return UIManager.Instance.GetComponentInChildren<UIConversationHandler>();
    }

    static void UntilSpoken()
    {
        Play.Until(() => UIManager.IsDialogShowing(DialogName.UIConversation), 400);
    }

    /// <summary>
    /// Reads the conversation up in this scene: each line tapped through (a tap on the box shows
    /// the page at once, the next turns it; the box of the last page takes none) and closed by a
    /// tap on the screen, until no line follows. The number of lines read.
    /// </summary>
    static int Read()
    {
        int lines = 0;
        Scene scene = Navigator.CurrentScene;
        while (EnginePlayer.FramesUntil(() => UIManager.IsDialogShowing(DialogName.UIConversation), 20) && Navigator.CurrentScene == scene)
        {
            UIConversationHandler box = Box();
            while (box.collider.enabled)
            {
                Play.Click(box.gameObject);
                EnginePlayer.Frame();
            }
            EnginePlayer.Seconds(0.3f);
            Tap();
            lines++;
        }
        return lines;
    }

    /// <summary>Taps on a creature, each read up: the engine sends OnMouseDown to the collider under the finger.</summary>
    static int[] Poke(GameObject creature, int taps)
    {
        return Enumerable.Range(0, taps).Select(_ =>
        {
            Assert.True(creature.GetComponent<Collider>().enabled);
            creature.SendMessage("OnMouseDown");
            EnginePlayer.Frame();
            return Read();
        }).ToArray();
    }

    static int Points()
    {
        return UserInfoService.GetUserInfo().Point;
    }

    [Fact]
    public void ANewPlayerGoesThroughTheTutorialByItsOwnInputsAndLandsInTheMainRoomWithItDone()
    {
        Sandbox.Run(() =>
        {
            Play.StartServer();
            Play.Launch();
            TutorialController tc = Play.EnterOpening();
            Assert.Equal(0, Points());

            // The title, then the opening lines, each tapped once typed; then conversations 1 and 2.
            UITutorialStart start = tc.tutorialStartPopup.GetComponent<UITutorialStart>();
            Play.Until(() => tc.tutorialStartPopup.activeSelf, 400);
            Assert.True(tc.buttonSkip.activeSelf);
            for (int i = 0; i < 4; i++)
            {
                Play.Until(() => start.triangle.enabled, 100);
                Play.Click(tc.tutorialStartPopup);
            }
            Assert.False(tc.tutorialStartPopup.activeSelf);
            Assert.Equal(11, Read());
            Assert.False(tc.tutorialCoverBlack.activeSelf);

            // The camera shows the creature; holding brings the player close to it.
            UntilSpoken();
            Assert.Equal(2, Read());
            Assert.Equal("画面を長押しで前に進みます", UITutorialTip.Instance.lblMessage.text);
            Assert.True(tc.holdMoveTip.activeSelf);
            MoveCamera cam = MoveCamera.Instance;
            Assert.True(cam.distanceToTarget > 2f);
            EnginePlayer.Press(new Vector3(640, 360, 0));
            UntilSpoken();
            EnginePlayer.Release();
            Assert.InRange(cam.distanceToTarget, 0.5f, 0.75f);
            Assert.False(tc.holdMoveTip.activeSelf);
            Assert.Equal(2, Read());

            // Five taps: the lock-on line, three cries, then it goes and the navigator speaks (7 to 9).
            Assert.Equal(new[] { 1, 1, 1, 1, 4 }, Poke(tc.tsukumon1, 5));
            Assert.True(tc.tsukumon1 == null);
            UntilSpoken();
            Assert.Equal(29, Read());
            UntilSpoken();
            Assert.Equal(5, Read());

            // Holding shows how to slide, the release how to hold.
            Assert.True(tc.tsukumon2.activeSelf);
            EnginePlayer.Press(new Vector3(640, 360, 0));
            EnginePlayer.Seconds(0.5f);
            Assert.True(tc.slideMoveTip.activeSelf);
            Assert.StartsWith("2.", UITutorialTip.Instance.lblMessage.text);
            EnginePlayer.Release();
            EnginePlayer.Frames(2);
            Assert.False(tc.slideMoveTip.activeSelf);
            Assert.StartsWith("1.", UITutorialTip.Instance.lblMessage.text);

            // The second creature found and caught leaves its points to collect.
            Assert.Equal(new[] { 2, 0, 0, 0, 11 }, Poke(tc.tsukumon2, 5));
            Assert.False(tc.uiTutTipPopup.activeSelf);
            Assert.True(tc.getPointTip.activeSelf && tc.userInfoUI.activeSelf);
            Point point = Object.FindObjectsOfType<Point>().Single();
            Play.Click(point.gameObject);
            UntilSpoken();
            Assert.False(tc.getPointTip.activeSelf);
            Assert.Equal((10, "10 pt"), (Points(), UserInfoUI.Instance.lblPt.text));
            Assert.Equal(17, Read());

            Play.Until(() => Navigator.CurrentScene == Scene.RoomMain, 10);
            Assert.Equal(GameConst.firstTimesMessages.Length, Read());
            Assert.True(RoomManager.Instance.firstTimesTipMessage.activeSelf);
            Assert.True(GameConfig.Instance.isFinishTut);
            Assert.Equal("off", PlayerPrefs.GetString("tutorial"));
            Assert.Equal(10, Points());
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void SkippingTheFirstRunLeaves90PointsAndTheRoomAndTheReplaySkippedKeepsThem()
    {
        Sandbox.Run(() =>
        {
            Play.Returning();
            TutorialController tc = Play.EnterOpening();
            Play.SkipOpening(tc);
            Assert.Equal(90, Points());
            Assert.Equal("off", PlayerPrefs.GetString("tutorial"));

            // The opening replayed from the settings is skipped back to the room, points kept.
            RoomManager.Instance.ShowSetting();
            UIManager.Instance.GetComponentInChildren<UISetting>().PlayOpening();
            Play.Until(() => Navigator.CurrentScene == Scene.Tutorial, 10);
            tc = TutorialController.Instance;
            Play.SkipOpening(tc);
            Assert.Equal(90, Points());
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheFirstTimeTipsPageOnEachReleaseThenTheHelpBringsTheFirstCreatureBeforeTheCamera()
    {
        Sandbox.Run(() =>
        {
            Play.Returning();
            Navigator.LoadScene(Scene.RoomMain, "first_times", "true");
            Play.Until(() => RoomManager.Instance != null);
            Assert.Equal(GameConst.firstTimesMessages.Length, Read());
            UIFirstTimesTutorial guide = RoomManager.Instance.firstTimesTipMessage.GetComponent<UIFirstTimesTutorial>();
            EnginePlayer.Frame();
            Assert.True(guide.moveHand.activeSelf);
            foreach (string tip in GameConst.firstTimesTips)
            {
                Assert.Equal(tip, guide.lblMessage.text);
                Tap();
                Assert.False(guide.moveHand.activeSelf);
            }
            Assert.False(guide.bg.enabled);

            Play.Until(() => Object.FindObjectsOfType<TsukumonController>().Length == 1, 2500);
            TsukumonController creature = Object.FindObjectsOfType<TsukumonController>()[0];
            Transform cam = MoveCamera.Instance.transform;
            Assert.True(Vector3.Distance(creature.transform.position, cam.position + cam.forward * 3) > 0.9f);
            Assert.Equal(GameConst.firstTimesHelp.Length, Read());
            Assert.True(Vector3.Distance(creature.transform.position, cam.position + cam.forward * 3) < 0.5f);
            Assert.False(guide.gameObject.activeSelf);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
