/*
 * Checks the Top scene's routing and the dialog manager's conversation handling inside
 * Sandbox.Run. Tap and Touch press the same screen point: Tap gives one frame down and one frame
 * up, while Touch holds the press until the expected scene is current. Page waits for the
 * conversation box's typing effect to stop and then reads its text, and Turn clicks the box after
 * checking that it still takes clicks. Next and Closed chain a second conversation from the first
 * one's callback and count how many times it closes in the static closed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Top and the dialog system.</summary>
public class DialogTests
{
    static void Tap()
    {
        // Press and release fall in separate frames, so the input is seen as a press and then as a
        // release.
        EnginePlayer.Press(new Vector3(640, 360, 0));
        EnginePlayer.Frame();
        EnginePlayer.Release();
        EnginePlayer.Frame();
    }

    static void Touch(Scene expected)
    {
        EnginePlayer.Press(new Vector3(640, 360, 0));
        // The press is held while the scene changes, and released only once the expected scene is
        // current.
        Play.Until(() => Navigator.CurrentScene == expected, 10);
        EnginePlayer.Release();
    }

    static UIConversationHandler Box()
    {
        return UIManager.Instance.GetComponentInChildren<UIConversationHandler>();
    }

    /// <summary>The page once typed out.</summary>
    static string Page()
    {
        UIConversationHandler box = Box();
        // Reading the label before the effect stops would give a page that is only partly typed.
        Play.Until(() => !box.effect.isActive, 200);
        return box.lblContent.text;
    }

    /// <summary>A click on the box turns the page; it takes clicks only while pages are left.</summary>
    static void Turn()
    {
        // The box's collider stays enabled only while pages are left; on the last page it is
        // disabled, as the conversation case asserts.
        Assert.True(Box().collider.enabled);
        Play.Click(Box().gameObject);
    }

    [Fact]
    public void TopWaitsAndATouchGoesToTheTutorialThenTheRoomsOnceItIsDone()
    {
        Sandbox.Run(() =>
        {
            Play.StartServer();
            Play.Launch();
            Play.Until(() => Play.Loaded() && Navigator.CurrentScene == Scene.Top);
            // One hundred frames without input must leave the player on Top, so nothing moves on
            // by itself.
            EnginePlayer.Frames(100);
            Assert.Equal(Scene.Top, Navigator.CurrentScene);
            Assert.Empty(EnginePlayer.Exceptions);

            // The tutorial is not finished yet, so the first touch leads to the tutorial.
            Touch(Scene.Tutorial);

            // Analytics is on once the server's settings are in: the next visit logs the login.
            GameConfig.Instance.isFinishTut = true;
            Navigator.LoadScene(Scene.Top);
            Play.Until(() => Navigator.CurrentScene == Scene.Top, 10);
            Play.Until(() => EnginePlayer.Log.Any(l => l.StartsWith("[GA] event") && l.Contains("Login")), 10);
            Touch(Scene.RoomMain);

            UserInfo info = UserInfoService.GetUserInfo();
            // A festival that has been bought, with 600 of time left, sends the next touch to
            // RoomFestival.
            info.IsBoughtFestival = true;
            info.RemainFestivalTime = 600;
            UserInfoService.SaveUserInfo(info);
            Navigator.LoadScene(Scene.Top);
            Play.Until(() => Navigator.CurrentScene == Scene.Top, 10);
            Touch(Scene.RoomFestival);
        });
    }

    [Fact]
    public void AForcedUpdateKeepsThePlayerOnTopWithTheUpdateConversationThatOpensTheStore()
    {
        Sandbox.Run(() =>
        {
            // The server's data turns on force_update before launch, so Top opens with the update
            // conversation already showing.
            Play.StartServer().Data["force_update"]["active"] = true;
            Play.Launch();
            Play.Until(() => Navigator.CurrentScene == Scene.Top && UIManager.IsDialogShowing(DialogName.UIConversation));

            Tap();
            Play.Click(Box().gameObject);
            EnginePlayer.Seconds(0.5f);
            // The first tap, the click on the box and the last tap after half a second take the
            // conversation to the point where it opens the store URL.
            Tap();

            Assert.Equal(new[] { "https://store.example/app" }, EnginePlayer.OpenedURLs);
            EnginePlayer.Frames(20);
            // Twenty frames later the player is still on Top, with only the conversation showing.
            Assert.Equal(Scene.Top, Navigator.CurrentScene);
            Assert.Equal(new[] { DialogName.UIConversation }, UIManager.Instance.ShowingDialogList);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    /// <summary>
    /// Counts Closed calls. It is static, so its value lasts for the whole run; only the
    /// conversation case uses it and expects exactly 1.
    /// </summary>
    static int closed;

    static void Next()
    {
        // The text is "0123456789" repeated eight times, 80 characters in all, which the box
        // splits into pages of 35, 35 and 10.
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(string.Concat(Enumerable.Repeat("0123456789", 8)), Closed));
    }

    static void Closed() { closed++; }

    [Fact]
    public void AConversationShowsEachPageAndItsCallbackChainsTheNextOneAndRunsOnceOnClose()
    {
        Sandbox.Run(() =>
        {
            Scenes.Register();
            EnginePlayer.LoadFirstScene(Scene.Top.ToString());
            // No routing on the taps that close the box.
            Object.Destroy(Object.FindObjectOfType<ToppageController>().gameObject);
            EnginePlayer.Frame();
            UIManager ui = UIManager.Instance;
            // The skip-tutorial dialog, once closed, no longer holds the conversation's taps.
            ui.ShowDialog(DialogName.UISkipTutorial);
            Assert.True(ui.blackBorder.activeSelf);
            ui.GetComponentInChildren<UISkipTutorialConfirm>().No();
            // Once closed, the skip-tutorial dialog also clears the black border, so the taps
            // below reach the conversation.
            Assert.False(ui.blackBorder.activeSelf);

            // Three pages split at <br>, a title, and Next as the callback to run on close.
            ui.ShowDialog(DialogName.UIConversation, new ConversationContent(ConversationType.ME, "わたし", "one<br>two<br>three", Next));
            // A second conversation sent while one is shown is dropped, so the title and pages
            // below still belong to the first one.
            ui.ShowDialog(DialogName.UIConversation, new ConversationContent("ignored while shown"));
            Assert.Equal("わたし", Box().lblTitle.text);
            Assert.Equal("one", Page());
            Turn();
            Assert.Equal("two", Page());
            Turn();
            Assert.Equal("three", Page());
            Assert.False(Box().collider.enabled);
            EnginePlayer.Seconds(0.5f);
            // Closing the first box runs Next, which shows the 80-character conversation: a single
            // UIConversation entry is in the list again.
            Tap();

            Assert.Equal(new[] { DialogName.UIConversation }, ui.ShowingDialogList);
            Assert.Equal(35, Page().Length);
            Turn();
            Assert.Equal(35, Page().Length);
            Turn();
            // The last page holds characters 70 to 79, which are "0123456789" once more.
            Assert.Equal("0123456789", Page());
            EnginePlayer.Seconds(0.5f);
            Tap();
            // Two taps: the first closes the box, the second checks that Closed does not run
            // again, since closed must be exactly 1.
            Tap();

            Assert.Equal(1, closed);
            Assert.Empty(ui.ShowingDialogList);
            Assert.False(ui.HasShowingDialog());
            // Half a second is allowed before checking that no special dialog is left showing.
            EnginePlayer.Seconds(0.5f);
            Assert.False(ui.IsAnySpecialDialogShow());
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
