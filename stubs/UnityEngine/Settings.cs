// Stand-in for the Unity engine's QualitySettings and AudioSettings: they keep what the game sets.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; } = 4;
    }

    public static class AudioSettings
    {
        public static int outputSampleRate { get; set; } = 48000;
    }
}
