// Stand-in for the Unity engine's Screen, Handheld, AndroidActivityIndicatorStyle, AndroidJavaObject,
// AndroidJavaClass and UnityEngine.SceneManagement.SceneManager. The screen is a fixed landscape
// phone screen; the activity indicator shows nothing; there is no Java VM, so Java handles are
// plain objects and static fields read as their default.
namespace UnityEngine
{
    /// <summary>The game is laid out in landscape (its scalers test width/height ratios of 1.33 to 1.78).</summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum AndroidActivityIndicatorStyle
    {
        DontShow = -1,
        Large = 0,
        InversedLarge = 1,
        Small = 2,
        InversedSmall = 3
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, like Application.LoadLevel.</summary>
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
    }
}
