// Stand-in for the Unity engine's Debug: writes to the console and keeps each line for the tests.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; Unity gives false in a release player.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        private static void Write(string level, object message)
        {
            string line = level + (message == null ? "Null" : message.ToString());
            lock (EnginePlayer.Log) EnginePlayer.Log.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }

        public static void LogException(Exception exception)
        {
            lock (EnginePlayer.Exceptions) EnginePlayer.Exceptions.Add(exception);
            Write("Exception: ", exception);
        }

        /// <summary>
        /// Draws nothing in this stub; in Unity these calls show lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
