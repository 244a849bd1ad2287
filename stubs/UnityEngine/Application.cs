// Stand-in for the Unity engine's Application: the paths (GAME_DATA for persistentDataPath, the
// StreamingAssets folder beside the program), the loaded level, OpenURL (logged) and the settings
// the game sets.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(Application).Assembly.Location), "StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get
            {
                string dir = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath { get { return Path.GetDirectoryName(typeof(Application).Assembly.Location); } }

        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get; private set; } = -1;
        /// <summary>
        /// Always false in this stub, because a requested scene changes at the end of the frame;
        /// Unity reports true while a level is still loading.
        /// </summary>
        public static bool isLoadingLevel { get { return false; } }

        internal static void SetLoadedLevel(string name, int index)
        {
            loadedLevelName = name;
            loadedLevel = index;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { EnginePlayer.RequestScene(name); }

        public static void LoadLevel(int index) { EnginePlayer.RequestScene(EnginePlayer.SceneName(index) ?? index.ToString()); }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Fixed to Android in this stub, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0.0"; } }
        /// <summary>
        /// Settable in this stub, so a test can simulate losing the network; Unity's property is
        /// read-only and reflects the device.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Only logs the URL and records it in EnginePlayer.OpenedURLs; unlike Unity, nothing is
        /// opened.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("[OpenURL] " + url);
            EnginePlayer.OpenedURLs.Add(url);
        }

        public static void Quit() { EnginePlayer.RequestQuit(); }
    }
}
