// Stand-in for the Unity engine's GUI, GUIStyle, Rect and UnityEngine.UI.Text. Nothing is drawn:
// GUI.Box does nothing and the UI text only keeps its string.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public static class GUI
    {
        public static void Box(Rect position, string text, GUIStyle style) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
