// Stand-in for the Unity engine's GameObject: name, tag, layer, active state, components with
// their lifecycle, Find by name or tag, SendMessage and BroadcastMessage by method name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform ownTransform;
        private bool activeFlag = true;
        private string ownTag = "Untagged";

        /// <summary>Kept when a scene loads (DontDestroyOnLoad on the root).</summary>
        internal bool keepOnLoad;
        /// <summary>A prefab held by the host: never part of a scene, only copied.</summary>
        internal bool isAsset;
        /// <summary>False while a scene or a copy is being built: the lifecycle waits for Activate.</summary>
        internal bool live;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, !EnginePlayer.BuildingScene) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            ownTransform = new Transform();
            ownTransform.go = this;
            components.Add(ownTransform);
            EnginePlayer.Register(this);
        }

        public Transform transform { get { return ownTransform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any int is kept in this stub; Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return ownTag; }
            // Any other string is accepted in this stub; Unity throws when the tag is not defined
            // in the tag manager.
            set { ownTag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag) { return ownTag == tag; }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeFlag) return false;
                Transform parent = ownTransform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        internal void SetActiveFlag(bool value) { activeFlag = value; }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            if (!value && was && live) EnginePlayer.Deactivate(this);
            activeFlag = value;
            if (value && activeInHierarchy && live) EnginePlayer.ActivateTree(this);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in ownTransform.children.ToList()) t.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        /// <summary>Makes a built hierarchy live and runs Awake and OnEnable where it is active.</summary>
        internal void Activate()
        {
            SetLive(this);
            if (activeInHierarchy) EnginePlayer.ActivateTree(this);
        }

        private static void SetLive(GameObject go)
        {
            go.live = true;
            foreach (Transform t in go.ownTransform.children) SetLive(t.gameObject);
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = AddComponentSilently(componentType);
            if (live && activeInHierarchy) EnginePlayer.Awaken(c);
            return c;
        }

        internal Component AddComponentSilently(Type componentType)
        {
            if (componentType == typeof(Transform)) return ownTransform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c.GetType().Name == type) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, false, found);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, typeof(T), includeInactive, found);
            return found.Cast<T>().ToArray();
        }

        private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            foreach (Transform child in go.ownTransform.children) Collect(child.gameObject, type, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (GameObject go = this; go != null; go = go.ownTransform.parent != null ? go.ownTransform.parent.gameObject : null)
            {
                if (!go.activeInHierarchy) continue;
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            List<T> found = new List<T>();
            // Inactive objects up the chain are included in this stub; Unity's
            // GetComponentsInParent without includeInactive skips them.
            for (Transform t = ownTransform; t != null; t = t.parent) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>
        /// Calls the method of that name, public or not, on every script of this object; an
        /// inactive object gets no message.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToList())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) received |= EnginePlayer.Message(mb, methodName, value, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // The options argument is ignored, so a broadcast that no script receives logs
            // nothing; Unity logs an error under RequireReceiver.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in ownTransform.children.ToList())
            {
                child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                // The options argument is ignored here too, so no error is logged when no object
                // up the chain has the method; Unity logs one under RequireReceiver.
                t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// A name with slashes is a path from a root object; otherwise the first active object of
        /// that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in EnginePlayer.SceneObjects().Where(g => g.ownTransform.parent == null && g.name == parts[0]))
                {
                    Transform t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return EnginePlayer.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EnginePlayer.SceneObjects().FirstOrDefault(g => g.ownTag == tag && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EnginePlayer.SceneObjects().Where(g => g.ownTag == tag && g.activeInHierarchy).ToArray();
        }

        // Unity 4 shortcuts.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }
}
