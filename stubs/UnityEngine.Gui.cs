// Stand-in for the engine's immediate-mode GUI (not the engine): nothing is drawn. Each pass records
// what it drew as text lines for a host to print; a host queues button clicks by caption and
// slider values, which the next pass hands to the scripts.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Fixed-position GUI calls, recorded instead of drawn.
    /// </summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        private static List<string> pass = new List<string>();
        private static string click;
        private static int clickNumber;
        private static int clickSeen;
        private static float? slider;

        public static GUISkin skin { get; set; }

        /// <summary>
        /// What the last finished pass drew: "box: ", "label: ", "button: ", "window: " and
        /// "slider: " lines in drawing order.
        /// </summary>
        public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();

        /// <summary>
        /// The caption of a click that the last pass had no button for, else null.
        /// </summary>
        public static string MissedClick { get; private set; }

        /// <summary>
        /// Host side: the next pass's number-th button with this caption reports a click.
        /// </summary>
        public static void Click(string caption, int number)
        {
            click = caption;
            clickNumber = number;
        }

        /// <summary>
        /// Host side: the next pass's first slider returns this value.
        /// </summary>
        public static void QueueSlider(float value)
        {
            slider = value;
        }

        internal static void BeginPass()
        {
            pass = new List<string>();
            clickSeen = 0;
        }

        internal static void EndPass()
        {
            Drawn = pass;
            MissedClick = click;
            click = null;
        }

        internal static void Reset()
        {
            BeginPass();
            EndPass();
            slider = null;
            skin = null;
        }

        internal static void Record(string kind, string text)
        {
            pass.Add(kind + ": " + text);
        }

        internal static bool Press(string caption)
        {
            Record("button", caption);
            if (caption == click && ++clickSeen == clickNumber)
            {
                click = null;
                return true;
            }
            return false;
        }

        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }

        public static void Box(Rect position, string text)
        {
            Record("box", text);
        }

        public static void Label(Rect position, string text)
        {
            Record("label", text);
        }

        public static bool Button(Rect position, string text)
        {
            return Press(text);
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record("window", text);
            func(id);
            return clientRect;
        }

        public static void DragWindow(Rect position)
        {
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (slider.HasValue)
            {
                value = System.Math.Clamp(slider.Value, leftValue, rightValue);
                slider = null;
            }
            Record("slider", value.ToString(CultureInfo.InvariantCulture));
            return value;
        }
    }

    /// <summary>
    /// A layout hint; the stand-in lays nothing out.
    /// </summary>
    public class GUILayoutOption
    {
    }

    /// <summary>
    /// Auto-layout GUI calls, recorded like GUI's.
    /// </summary>
    public static class GUILayout
    {
        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Record("label", text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Press(text);
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption ExpandHeight(bool expand)
        {
            return new GUILayoutOption();
        }
    }
}
