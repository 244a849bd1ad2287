using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game as a player would, inside a Sandbox: the server stand-in on a free port of
/// 127.0.0.1, the host's scenes, the first scene, frames.
/// </summary>
public static class Play
{
    public static GameServer Server;

    public static GameServer StartServer()
    {
        Server = GameServer.Start(0);
        Environment.SetEnvironmentVariable("GAME_SERVER", Server.Url);
        return Server;
    }

    /// <summary>Launches the program: Scene.Loading, as the player does.</summary>
    public static void Launch()
    {
        Scenes.Register();
        EnginePlayer.LoadFirstScene(Scene.Loading.ToString());
    }

    /// <summary>CheckStartup.StartLoadGame has run: the game is let in.</summary>
    public static bool Loaded()
    {
        return CheckStartup.instance != null && CheckStartup.instance.timeManager.activeSelf;
    }

    /// <summary>
    /// A first start against the server stand-in, run until its syncs are done: master data
    /// stored, player data uploaded, content downloaded, push token sent.
    /// </summary>
    public static void FirstStart()
    {
        GameServer server = StartServer();
        Launch();
        Until(() => Loaded() && server.Tokens.Count > 0 && server.AppData.Count > 0
            && StorageManager.GetDataVersion() > 0 && StorageHelper.GetLastPublishId() > 0);
    }

    /// <summary>
    /// A returning player: this device's data after a finished first start (made once per test
    /// run, then copied), the server stand-in knowing the stored user, the program launched and
    /// let in.
    /// </summary>
    public static GameServer Returning()
    {
        Sandbox.CopyFirstStart();
        GameServer server = ServerKnowingTheStoredUser();
        Launch();
        Until(Loaded);
        return server;
    }

    /// <summary>A restart: the server stand-in starts anew, knowing the user stored on this device
    /// as the real server keeps it.</summary>
    public static GameServer ServerKnowingTheStoredUser()
    {
        GameServer server = StartServer();
        string id = UserDataManager.instance.GetUserID();
        server.Users[id] = new GameServer.User { UserId = id, DeviceId = UserDataManager.instance.GetAndroidId() };
        return server;
    }

    /// <summary>Runs frames until the condition holds, failing after maxFrames.</summary>
    public static void Until(Func<bool> condition, int maxFrames = 4000)
    {
        if (!EnginePlayer.FramesUntil(condition, maxFrames))
        {
            throw new TimeoutException("condition not met after " + maxFrames + " frames");
        }
    }

    /// <summary>Loads a room scene as the game does and runs until its RoomManager has started.</summary>
    public static void GoTo(Scene room)
    {
        Navigator.LoadScene(room);
        Until(() => RoomManager.Instance != null && Navigator.CurrentScene == room);
        EnginePlayer.Frame();
    }

    /// <summary>The conversation's text once typed out; a tap then closes it.</summary>
    public static string Conversation()
    {
        UIConversationHandler box = UIManager.Instance.GetComponentInChildren<UIConversationHandler>();
        Click(box.gameObject);
        EnginePlayer.Seconds(0.3f);
        string text = box.lblContent.text;
        EnginePlayer.Press(Vector3.zero);
        EnginePlayer.Frame();
        EnginePlayer.Release();
        EnginePlayer.Frame();
        return text;
    }

    /// <summary>On Top, the player touches the screen: the opening, for one who has not done it.</summary>
    public static TutorialController EnterOpening()
    {
        Until(() => Loaded() && Navigator.CurrentScene == Scene.Top);
        EnginePlayer.Press(new Vector3(640, 360, 0));
        Until(() => Navigator.CurrentScene == Scene.Tutorial, 10);
        EnginePlayer.Release();
        EnginePlayer.Frame();
        return TutorialController.Instance;
    }

    /// <summary>The opening's skip button, once it shows, and the confirm: the main room loads.</summary>
    public static void SkipOpening(TutorialController tc)
    {
        Until(() => tc.buttonSkip.activeSelf, 400);
        Click(tc.buttonSkip);
        UIManager.Instance.GetComponentInChildren<UISkipTutorialConfirm>().SkipTutorial();
        Until(() => Navigator.CurrentScene == Scene.RoomMain, 10);
    }

    /// <summary>Some line the game logged holds the text.</summary>
    public static bool Logged(string text)
    {
        return EnginePlayer.Log.Exists(l => l.Contains(text));
    }

    /// <summary>A tap on a button or a collider: NGUI's OnClick message.</summary>
    public static void Click(GameObject target)
    {
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Called by Sandbox when the body ends.</summary>
    public static void Cleanup()
    {
        if (Server != null)
        {
            Server.Stop();
            Server = null;
        }
    }
}
