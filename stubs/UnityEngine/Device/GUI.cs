// Stand-in for the Unity engine's immediate-mode GUI and Gizmos (no Unity here): nothing is drawn; GUI.Button answers the pointer.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }

    public static class GUI
    {
        /// <summary>True on the frame the left button goes down inside position (GUI y runs down from the top of the screen).</summary>
        public static bool Button(Rect position, string text) => Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        public static bool Button(Rect position, Texture image) => Button(position, "");
        public static void Label(Rect position, string text) { }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
