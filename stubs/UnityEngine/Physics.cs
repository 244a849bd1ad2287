// Stand-in for the Unity engine's Rigidbody, Collider, CharacterController, CollisionFlags,
// Collision, ControllerColliderHit, RaycastHit, Physics, Bounds and LayerMask. There is no physics:
// rays hit nothing, bodies keep the velocity they are given, and a character controller walks on a
// flat floor at the height where it was put.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public sealed class CharacterController : Collider
    {
        private float floorY;
        private float lastY = float.NaN;

        public float radius { get; set; } = 0.5f;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        /// <summary>The capsule's box: the engine's default height of 2, scaled with the object.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float d = 2f * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
                return new Bounds(transform.position, new Vector3(d, 2f * Math.Abs(s.y), d));
            }
        }

        /// <summary>
        /// Moves by the motion; the floor is the height where the game last put the object, so a
        /// fall stops there (grounded, touching below) and a jump comes back down to it.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 p = transform.position;
            if (float.IsNaN(lastY) || Math.Abs(p.y - lastY) > 1e-4f) floorY = p.y;
            p += motion;
            isGrounded = p.y <= floorY;
            if (isGrounded) p.y = floorY;
            transform.position = p;
            lastY = transform.position.y;
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    /// <summary>No colliders are simulated: every ray hits nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(origin, direction, out RaycastHit hitInfo);
        }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        private static int nextLayer = 8;

        /// <summary>
        /// The engine's built-in layers; each other name is one of the project's own layers, given
        /// the next free number from 8 the first time it is asked for (-1 once all 32 are taken).
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                if (nextLayer > 31) return -1;
                layer = nextLayer++;
                layers[layerName] = layer;
            }
            return layer;
        }
    }
}
