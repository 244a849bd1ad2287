// Stand-in for the Unity engine's Resources: Load finds what the host registered; unloading is a
// no-op.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return EnginePlayer.FindResource(path); }

        public static T Load<T>(string path) where T : Object { return EnginePlayer.FindResource(path) as T; }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>Like FindObjectsOfType, inactive objects included (prefabs left out).</summary>
        public static Object[] FindObjectsOfTypeAll(System.Type type)
        {
            System.Collections.Generic.List<Object> found = new System.Collections.Generic.List<Object>();
            foreach (GameObject go in EnginePlayer.SceneObjects())
            {
                if (type == typeof(GameObject)) found.Add(go);
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            return found.ToArray();
        }
    }
}
