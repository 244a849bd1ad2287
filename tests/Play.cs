using System;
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

    /// <summary>Runs frames until the condition holds, failing after maxFrames.</summary>
    public static void Until(Func<bool> condition, int maxFrames = 4000)
    {
        if (!EnginePlayer.FramesUntil(condition, maxFrames))
        {
            throw new TimeoutException("condition not met after " + maxFrames + " frames");
        }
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
