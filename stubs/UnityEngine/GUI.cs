// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUILayoutOption, GUIStyle, GUISkin): draws nothing; controls return their given values unless UnityEngine.StandIn.Gui queued input for them.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
    }

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }

        /// <summary>Unity looks the named style up in the current skin; here it is a blank style.</summary>
        public static implicit operator GUIStyle(string str)
        {
            return new GUIStyle();
        }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    public class GUI
    {
        public static GUISkin skin { get; set; }

        /// <summary>
        /// The result comes from Gui.Button and the text alone, so position is never used; Unity
        /// reports a click only when the pointer is inside position.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            return Gui.Button(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public class GUILayout
    {
        /// <summary>
        /// The layout options here hold no width or expand flag, so the arguments are dropped;
        /// Unity's options store them for layout.
        /// </summary>
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption ExpandHeight(bool expand)
        {
            return new GUILayoutOption();
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(GUIStyle style = null, params GUILayoutOption[] options)
        {
            Gui.BeginRow();
        }

        public static void EndHorizontal()
        {
            Gui.EndRow();
        }

        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void FlexibleSpace()
        {
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            Gui.Label(text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return Gui.Button(text);
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return Gui.TextField(text);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            return Gui.Toggle(value);
        }

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            return Gui.Toolbar(selected, texts);
        }

        /// <summary>The value is kept between leftValue and rightValue, as Unity's slider does.</summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return Gui.Slider(value, leftValue, rightValue);
        }
    }
}
