using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level-up, items (radar, magic) and exchange (issue 9, jobs 14, 15, 16).</summary>
public class ItemTests
{
    /// <summary>A returning player, without fever (it would cover the room), with these points.</summary>
    static void Returning(int points)
    {
        Play.Returning();
        GameConfig.Instance.feverTimeInterval = 0;
        UserInfo info = UserInfoService.GetUserInfo();
        info.Point = points;
        UserInfoService.SaveUserInfo(info);
    }

    /// <summary>Loads the scene, run until its script T has started.</summary>
    static T GoTo<T>(Scene scene) where T : MonoBehaviour
    {
        Navigator.LoadScene(scene);
        Play.Until(() => Object.FindObjectOfType<T>() != null);
        EnginePlayer.Frame();
        return Object.FindObjectOfType<T>();
    }

    static UserInfo Info()
    {
        return CRUDFactory.GetCRUDByModel<UserInfo>().FindById(1);
    }

    static T Dialog<T>() where T : GUIBaseDialogHandler
    {
        return UIManager.Instance.GetComponentInChildren<T>();
    }

    /// <summary>The conversation's text once typed out; a tap then closes it.</summary>
    static string Conversation()
    {
        UIConversationHandler box = Dialog<UIConversationHandler>();
        Play.Click(box.gameObject);
        EnginePlayer.Seconds(0.3f);
        string text = box.lblContent.text;
        EnginePlayer.Press(Vector3.zero);
        EnginePlayer.Frame();
        EnginePlayer.Release();
        EnginePlayer.Frame();
        return text;
    }

    [Fact]
    public void WithEnoughPointsTheLevelUpButtonShowsAndRaisesTheLevelForItsCost()
    {
        Sandbox.Run(() =>
        {
            Returning(150);
            GoTo<RoomManager>(Scene.RoomMain);
            UserInfoUI ui = UserInfoUI.Instance;
            Assert.True(ui.lvUpButton.activeSelf);
            Assert.Equal("100 pt", ui.lbUpCost.text);
            Assert.Equal(("1", "150 pt", "Next  100pt"), (ui.lblLv.text, ui.lblPt.text, ui.lblNextPoint.text));

            Play.Click(ui.lvUpButton);
            Assert.Equal((2, 50), (Info().Level, Info().Point));
            Assert.True(Dialog<UILevelUpHandler>().case2.activeSelf);
            Assert.Equal(("2", "50 pt", "Next  200pt"), (ui.lblLv.text, ui.lblPt.text, ui.lblNextPoint.text));
            Assert.False(ui.lvUpButton.activeSelf);
            Assert.Equal(2, TimeManager.Instance.GetCounter(RoomType.ROOM_MAIN).MaxTsuSpawnNum);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
