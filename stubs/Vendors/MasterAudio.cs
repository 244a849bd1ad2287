// Stand-in for the Master Audio plug-in (DarkTonic.MasterAudio): src only imports its namespace;
// this type makes the namespace importable. Audio is silent.
namespace DarkTonic.MasterAudio
{
    public class MasterAudio : UnityEngine.MonoBehaviour { }
}
