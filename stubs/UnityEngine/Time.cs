// Stand-in for the Unity engine's Time: a fixed step of 1/40 s a frame, scaled by timeScale;
// realtimeSinceStartup follows the frames too, so timeouts never depend on the machine's speed.
namespace UnityEngine
{
    public static class Time
    {
        private static float levelLoadTime;

        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return EnginePlayer.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return EnginePlayer.FrameTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; private set; }
        public static float unscaledTime { get { return realtimeSinceStartup; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            realtimeSinceStartup += EnginePlayer.FrameTime;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }
    }
}
