// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (GUI, GUILayout, GUIUtility, GUISkin). Nothing is drawn and no input reaches it: buttons are never pressed, scroll and selection stay as given.
namespace UnityEngine
{
    public class GUISkin : Object
    {
    }

    public sealed class GUILayoutOption
    {
        internal readonly string m_Kind;
        internal readonly float m_Value;

        internal GUILayoutOption(string kind, float value)
        {
            m_Kind = kind;
            m_Value = value;
        }
    }

    public static class GUI
    {
        public static bool enabled { get; set; } = true;
        public static Color contentColor { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static void Label(Rect position, string text)
        {
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// This is only an in-memory string that starts empty; in Unity this property reads and
        /// writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = string.Empty;
        // Turns the GUI matrix by angle degrees around pivot, as Unity does.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            float a = angle * Mathf.Deg2Rad;
            float cos = (float)System.Math.Cos(a);
            float sin = (float)System.Math.Sin(a);
            Matrix4x4 m = Matrix4x4.identity;
            m.m00 = cos;
            m.m01 = -sin;
            m.m10 = sin;
            m.m11 = cos;
            m.m03 = pivotPoint.x - cos * pivotPoint.x + sin * pivotPoint.y;
            m.m13 = pivotPoint.y - sin * pivotPoint.x - cos * pivotPoint.y;
            GUI.matrix = m * GUI.matrix;
        }
    }

    public static class GUILayout
    {
        public static GUILayoutOption MinWidth(float minWidth)
        {
            return new GUILayoutOption("MinWidth", minWidth);
        }

        public static GUILayoutOption MaxWidth(float maxWidth)
        {
            return new GUILayoutOption("MaxWidth", maxWidth);
        }

        public static GUILayoutOption MinHeight(float minHeight)
        {
            return new GUILayoutOption("MinHeight", minHeight);
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            return selected;
        }
    }
}
