// Stand-in for the Lobi REC SDK (Kayac.Lobi.SDK): recording keeps its state and records nothing.
// Answers go back by SendMessage to the registered (game object, method), as a phone without mic
// permission and a player who posts nothing would answer; the player is never signed in to Lobi.
using UnityEngine;

namespace Kayac.Lobi.SDK
{
    public static class LobiCoreBridge
    {
        public static bool IsSignedIn() { return false; }
    }

    public static class LobiRecBridge
    {
        private static string micErrorObject, micErrorMethod, dismissObject, dismissMethod;
        internal static bool micEnabled, preventSpoiler, capturing;
        internal static float micVolume, gameSoundVolume;
        internal static int capturePerFrame;

        private static void Send(string gameObjectName, string method, string message)
        {
            Debug.Log("[Lobi] " + gameObjectName + "." + method + " " + message);
            GameObject go = gameObjectName == null ? null : GameObject.Find(gameObjectName);
            if (go != null) go.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
        }

        public static void RegisterMicEnableErrorObserver(string gameObjectName, string callbackMethodName)
        {
            micErrorObject = gameObjectName;
            micErrorMethod = callbackMethodName;
        }

        public static void RegisterDismissingPostVideoViewNotification(string gameObjectName, string callbackMethodName)
        {
            dismissObject = gameObjectName;
            dismissMethod = callbackMethodName;
        }

        public static void IsMicEnabled(string gameObjectName, string callbackMethodName)
        {
            Send(gameObjectName, callbackMethodName, "{\"result\":\"0\"}");
        }

        public static void SetMicEnable(bool enabled) { micEnabled = enabled; }
        public static void SetMicVolume(float volume) { micVolume = volume; }
        public static void SetGameSoundVolume(float volume) { gameSoundVolume = volume; }
        public static void SetPreventSpoiler(bool preventSpoiler) { LobiRecBridge.preventSpoiler = preventSpoiler; }
        public static void SetCapturePerFrame(int capturePerFrame) { LobiRecBridge.capturePerFrame = capturePerFrame; }

        /// <summary>Starts a capture; with the mic on, the mic error observer hears it is refused.</summary>
        public static void StartCapturing()
        {
            capturing = true;
            Debug.Log("[Lobi] StartCapturing (nothing is recorded)");
            if (micEnabled) Send(micErrorObject, micErrorMethod, "{\"error\":\"no microphone permission\"}");
        }

        public static void StopCapturing()
        {
            capturing = false;
            Debug.Log("[Lobi] StopCapturing");
        }

        public static bool IsSupported() { return true; }

        /// <summary>The post view closes at once without a post: the dismiss observer hears try_post 0.</summary>
        public static void PresentLobiPost(string title, string postDescription, long postScore, string postCategory, string postMetaJson)
        {
            Debug.Log("[Lobi] PresentLobiPost " + title + " " + postDescription + ": nothing recorded");
            Send(dismissObject, dismissMethod, "{\"try_post\":\"0\",\"twitter_share\":\"0\",\"facebook_share\":\"0\",\"youtube_share\":\"0\",\"nicovideo_share\":\"0\"}");
        }

        public static void PresentLobiPlay() { Debug.Log("[Lobi] PresentLobiPlay"); }

        public static void Snap(string gameObjectName, string callbackMethodName)
        {
            Send(gameObjectName, callbackMethodName, "{\"result\":\"0\"}");
        }

        public static void SnapFace(string gameObjectName, string callbackMethodName)
        {
            Send(gameObjectName, callbackMethodName, "{\"result\":\"0\"}");
        }
    }

    public static class LobiRec
    {
        /// <summary>Called before each camera render; nothing is captured.</summary>
        public static void CameraPreRender() { }
    }
}
