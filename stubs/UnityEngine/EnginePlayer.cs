// Stand-in for the Unity engine's player loop (not an engine type): it runs the scripts'
// lifecycle, coroutines, invokes, destruction and scene loads, a fixed 1/40 s a frame. The host
// and the tests drive it: they register what each scene holds, load the first scene and step or
// run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace UnityEngine
{
    public static class EnginePlayer
    {
        /// <summary>The game runs at 40 frames a second (GameStart sets that rate).</summary>
        public const float FrameTime = 1f / 40f;

        /// <summary>The native library that stands for the engine player's linked plug-ins.</summary>
        public const string NativeShim = "libsqlcipher_shim.so";

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<string> sceneOrder = new List<string>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        private static string pendingScene;
        private static bool inEndOfFrame;
        private static volatile bool quitRequested;

        /// <summary>Every line the game logged, for the tests to read.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>URLs the game asked the phone to open.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        internal static bool BuildingScene;

        static EnginePlayer()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (s, e) => MapNative(e.LoadedAssembly);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) MapNative(a);
        }

        /// <summary>[DllImport("__Internal")] names the plug-ins linked into the player: map it to the shim.</summary>
        private static void MapNative(Assembly assembly)
        {
            if (assembly.IsDynamic) return;
            try
            {
                NativeLibrary.SetDllImportResolver(assembly, (name, asm, path) =>
                {
                    if (name != "__Internal") return IntPtr.Zero;
                    string dir = Path.GetDirectoryName(typeof(EnginePlayer).Assembly.Location);
                    return NativeLibrary.Load(Path.Combine(dir, NativeShim));
                });
            }
            catch (InvalidOperationException)
            {
                // A resolver is already set for this assembly.
            }
        }

        // ---- what the host registers ----

        /// <summary>Registers a scene by name: build creates its root objects with their scripts.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        /// <summary>A prefab: an object outside every scene, to be copied by Instantiate.</summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name, false);
            go.isAsset = true;
            return go;
        }

        /// <summary>A child of a prefab.</summary>
        public static GameObject CreatePrefab(string name, GameObject parent)
        {
            GameObject go = CreatePrefab(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>What Resources.Load finds under that path.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        internal static Object FindResource(string path)
        {
            return resources.TryGetValue(path, out Object o) ? o : null;
        }

        // ---- driving the player ----

        /// <summary>Loads the first scene, as the player does on launch.</summary>
        public static void LoadFirstScene(string name)
        {
            pendingScene = name;
            LoadPendingScene(false);
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            // Each frame sends only Start, Update and LateUpdate, besides invokes, coroutines and
            // destroys; Unity also sends FixedUpdate, OnGUI and the physics callbacks, which no
            // script receives in this stub.
            Time.Advance();
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
                {
                    mb.started = true;
                    Message(mb, "Start", null, false);
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "Update", null, false);
            }
            RunInvokes();
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "LateUpdate", null, false);
            }
            inEndOfFrame = true;
            ResumeCoroutines(true);
            inEndOfFrame = false;
            RunDestroys();
            if (pendingScene != null) LoadPendingScene(true);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Seconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / FrameTime));
        }

        /// <summary>Runs frames until the condition holds; false when maxFrames pass first.</summary>
        public static bool FramesUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Runs frames at 40 a second in real time until stopped.</summary>
        public static void Run(CancellationToken token)
        {
            Stopwatch clock = Stopwatch.StartNew();
            long frame = 0;
            while (!token.IsCancellationRequested && !quitRequested)
            {
                Frame();
                frame++;
                long wait = (long)(frame * FrameTime * 1000) - clock.ElapsedMilliseconds;
                if (wait > 0) token.WaitHandle.WaitOne((int)wait);
            }
        }

        internal static void RequestQuit() { quitRequested = true; }

        /// <summary>A finger down (the mouse button held) at that screen point, from the next frame.</summary>
        public static void Press(Vector3 at) { Input.Press(at); }

        /// <summary>The finger lifted, from the next frame.</summary>
        public static void Release() { Input.Release(); }

        /// <summary>A key (the Android back key is Escape) pressed for the next frame.</summary>
        public static void Key(KeyCode key) { Input.Key(key); }

        /// <summary>The app goes to the background (true) or comes back (false): active scripts hear it.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                // Only OnApplicationPause is sent; Unity also sends OnApplicationFocus when the
                // app goes to the background or comes back.
                if (mb.gameObject.activeInHierarchy) Message(mb, "OnApplicationPause", paused, true);
            }
        }

        public static void Quit()
        {
            // Only OnApplicationQuit is sent; unlike Unity, no objects are destroyed afterwards,
            // so no OnDisable or OnDestroy follows, and Run keeps going.
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.gameObject.activeInHierarchy) Message(mb, "OnApplicationQuit", null, false);
            }
        }

        // ---- objects ----

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Every object of the scenes, active or not; prefabs excluded.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.isAsset && !g.destroyed).ToList();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
            {
                if (go.isAsset || go.destroyed || !go.live) continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
                }
            }
            return list;
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "OnEnable", null, false);
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.live || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awaken(c);
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
            }
        }

        /// <summary>Called while the object is still active, just before it stops being so.</summary>
        internal static void Deactivate(GameObject go)
        {
            if (!go.live) return;
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (mb.awoken && mb.enabled) Message(mb, "OnDisable", null, false);
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (!go.live) return;
            bool now = go.activeInHierarchy;
            if (wasActive && !now)
            {
                Deactivate(go);
            }
            else if (!wasActive && now)
            {
                ActivateTree(go);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = pendingDestroy.Where(p => p.Value <= Time.time + 1e-4f).ToList();
            foreach (var p in due)
            {
                pendingDestroy.Remove(p);
                if (p.Key) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy && go.live;
                foreach (Component c in go.components.ToList()) DestroyComponent(c, active);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                    return;
                }
                DestroyComponent(c, c.gameObject.activeInHierarchy && c.gameObject.live);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && !mb.destroyed)
            {
                if (active && mb.awoken && mb.enabled) Message(mb, "OnDisable", null, false);
                if (mb.awoken) Message(mb, "OnDestroy", null, false);
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            c.destroyed = true;
        }

        // ---- scenes ----

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }

        internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

        private static void LoadPendingScene(bool notify)
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.isAsset && !g.destroyed).ToList())
            {
                DestroyNow(root);
            }
            Application.SetLoadedLevel(name, sceneOrder.IndexOf(name));
            Time.LevelLoaded();
            int first = objects.Count;
            BuildingScene = true;
            try
            {
                build();
            }
            finally
            {
                BuildingScene = false;
            }
            // Unity logs nothing on a scene load; this line lands in Log among the game's own
            // lines.
            Debug.Log("[Engine] Loaded scene " + name);
            foreach (GameObject go in objects.Skip(first).Where(g => !g.live && !g.isAsset && g.transform.parent == null).ToList())
            {
                go.Activate();
            }
            if (notify)
            {
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb.gameObject.activeInHierarchy) Message(mb, "OnLevelWasLoaded", sceneOrder.IndexOf(name), true);
                }
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            string key = type.FullName + "." + name;
            if (!methodCache.TryGetValue(key, out MethodInfo[] candidates))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) found.Add(m);
                    }
                    if (found.Count > 0) break;
                }
                candidates = found.ToArray();
                methodCache[key] = candidates;
            }
            if (value != null)
            {
                foreach (MethodInfo m in candidates)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) return m;
                }
            }
            foreach (MethodInfo m in candidates)
            {
                if (m.GetParameters().Length == 0) return m;
            }
            return candidates.FirstOrDefault(m => value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
        }

        /// <summary>
        /// Calls a script's method by name, public or not; a returned IEnumerator runs as a
        /// coroutine. Exceptions are logged, as the engine does.
        /// </summary>
        internal static bool Message(MonoBehaviour mb, string name, object value, bool withArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, withArg ? value : null);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args[0] = value != null && pt.IsInstanceOfType(value) ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
            }
            try
            {
                object result = m.Invoke(mb, args);
                // Any message that returns an IEnumerator runs as a coroutine in this stub; Unity
                // allows that for Start and event messages but not for Awake, Update or
                // LateUpdate.
                if (result is IEnumerator routine && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        // ---- invokes ----

        public sealed class Invocation
        {
            internal readonly string methodName;
            internal float time;
            internal readonly float repeat;

            internal Invocation(string methodName, float time, float repeat)
            {
                this.methodName = methodName;
                this.time = time;
                this.repeat = repeat;
            }
        }

        private static void RunInvokes()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                foreach (Invocation inv in mb.invocations.ToList())
                {
                    if (inv.time > Time.time + 1e-4f || !mb.invocations.Contains(inv)) continue;
                    if (inv.repeat > 0) inv.time += inv.repeat;
                    else mb.invocations.Remove(inv);
                    if (!mb.destroyed) Message(mb, inv.methodName, null, false);
                }
            }
        }

        // ---- coroutines ----

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                foreach (Coroutine co in mb.coroutines.ToList())
                {
                    if (co.done || co.waitingOn != null || co.endOfFrame != endOfFrame) continue;
                    if (co.resumeFrame > Time.frameCount) continue;
                    if (co.resumeTime >= 0 && co.resumeTime > Time.time + 1e-4f) continue;
                    Step(co);
                }
            }
        }

        /// <summary>Runs the routine to its next yield and notes what it waits on.</summary>
        internal static void Step(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.done) return;
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.routine.Current;
            co.resumeTime = -1f;
            co.endOfFrame = false;
            co.waitingOn = null;
            co.resumeFrame = Time.frameCount + 1;
            if (y is WaitForSeconds w)
            {
                co.resumeTime = Time.time + w.seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                co.endOfFrame = true;
                co.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            }
            else if (y is Coroutine child)
            {
                if (!child.done) Wait(co, child);
            }
            else if (y is IEnumerator nested)
            {
                Coroutine c = co.owner.StartCoroutine(nested);
                if (!c.done) Wait(co, c);
            }
        }

        private static void Wait(Coroutine co, Coroutine child)
        {
            co.waitingOn = child;
            child.parent = co;
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            co.owner.coroutines.Remove(co);
            Coroutine waiter = co.parent;
            if (waiter != null && waiter.waitingOn == co && !waiter.done)
            {
                waiter.waitingOn = null;
                Step(waiter);
            }
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            co.owner.coroutines.Remove(co);
        }
    }
}
