// Stand-in for the Unity engine's UnityEngine.Object: names, Unity's null for destroyed objects,
// Destroy at the end of the frame, DontDestroyOnLoad, Instantiate as a deep copy, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class Object
    {
        private static int nextId = 1;
        private readonly int instanceId = nextId++;
        private string objectName = "";

        /// <summary>True once the engine has destroyed the object; it then compares equal to null.</summary>
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value ?? ""; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return instanceId; }

        /// <summary>
        /// Gives the short type name, as "name (GameObject)", while Unity writes the full type
        /// name, as "name (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>
        /// This is plain reference equality, so a destroyed object is not Equals(null) here, unlike
        /// Unity, whose Equals treats a destroyed object as equal to null the way == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return instanceId; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EnginePlayer.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            EnginePlayer.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original, null);
            Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Cloner.CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            Cloner.CopyFields(map);
            if (parent != null) clone.transform.SetParent(parent, false);
            clone.Activate();
            return original is GameObject ? clone : map[original];
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EnginePlayer.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                // When the requested type is GameObject or one of its bases, such as Object, only
                // GameObjects are listed and their components are skipped, while Unity's
                // FindObjectsOfType(typeof(Object)) returns the components too.
                if (type.IsAssignableFrom(typeof(GameObject))) { found.Add(go); continue; }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }

    /// <summary>
    /// Instantiate's copy: every GameObject and component of the hierarchy is made anew, then the
    /// fields the engine would serialize (public or [SerializeField]) are copied, with references
    /// into the copied hierarchy pointing at the copies.
    /// </summary>
    internal static class Cloner
    {
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.SetActiveFlag(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = clone.AddComponentSilently(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    for (Type t = pair.Key.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (!Serialized(f)) continue;
                            f.SetValue(pair.Value, CloneValue(f.GetValue(pair.Key), map, 0));
                        }
                    }
                    if (pair.Key is Behaviour b) ((Behaviour)pair.Value).SetEnabledFlag(b.enabled);
                }
            }
        }

        private static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly && f.DeclaringType.Namespace == "UnityEngine") return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 8) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsValueType || !type.IsSerializable) return value;
            // Every instance field of a [Serializable] class is copied here, including private
            // fields without [SerializeField], and serializable collections such as Dictionary are
            // copied field by field. Unity's clone serializes only public or [SerializeField]
            // fields and no dictionaries, so the rest are left at their defaults.
            object clone = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(clone, CloneValue(f.GetValue(value), map, depth + 1));
                }
            }
            return clone;
        }
    }
}
