// Stand-in for the Unity engine's Camera, Renderer, Material, Shader, ParticleSystem, LensFlare and
// RenderSettings. Nothing is drawn: the camera projects points with plain perspective arithmetic
// from its transform, field of view and the screen's size; materials keep what the game sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        /// <summary>Half the view's height at a distance of 1 (the field of view is vertical).</summary>
        private float HalfHeight { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        private static float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>x, y from 0 to 1 across the view; z is the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = v.z * HalfHeight;
            return new Vector3(0.5f + 0.5f * v.x / (h * Aspect), 0.5f + 0.5f * v.y / h, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = position.z * HalfHeight;
            Vector3 local = new Vector3((position.x * 2f - 1f) * h * Aspect, (position.y * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        /// <summary>Whether the point lies inside the camera's view, between the clip planes.</summary>
        internal bool Sees(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }
    }

    public class Renderer : Component
    {
        private Material shared = new Material();
        private bool ownMaterial;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>The first use copies the shared material, so changes touch this renderer only.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && shared != null)
                {
                    shared = new Material(shared);
                    ownMaterial = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                ownMaterial = true;
            }
        }

        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                ownMaterial = false;
            }
        }

        /// <summary>The art is a blank placeholder with no mesh: a box of no size where the object is.</summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>True while an active camera has the object in its view.</summary>
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.Sees(transform.position)) return true;
                }
                return false;
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        /// <summary>2000 is the engine's queue for opaque geometry.</summary>
        public int renderQueue { get; set; } = 2000;

        public Vector2 GetTextureOffset(string propertyName)
        {
            return offsets.TryGetValue(propertyName, out Vector2 offset) ? offset : Vector2.zero;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        private Shader() { }

        /// <summary>One shader object a name, so the game can compare what it finds.</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader))
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }
    }

    public sealed class ParticleSystem : Component { }

    public sealed class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}
