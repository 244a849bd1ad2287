// Stand-in for the Unity engine's AudioClip and AudioSource. Sound is silent: clips are blank, so a
// one-shot ends as it starts and only a looping source is playing until it is stopped.
namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        private bool playing;

        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public AudioClip clip { get; set; }

        public bool isPlaying { get { return playing && loop && clip != null; } }

        public void Play() { playing = true; }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip) { }
    }
}
