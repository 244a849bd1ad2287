// Stand-in for the Unity engine's component types that GameObject's Unity 4 shortcuts name; the
// rendering and physics issue gives them their members.
namespace UnityEngine
{
    public class Renderer : Component { }
    public class Collider : Component { }
    public sealed class Rigidbody : Component { }
    public sealed class Camera : Behaviour { }
    public sealed class Animation : Behaviour { }
    public sealed class AudioSource : Behaviour { }
    public sealed class ParticleSystem : Component { }
    public class Texture : Object { }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
        public bool LoadImage(byte[] data) { return true; }
    }
}
