// Stand-in for the immediate-mode GUI (UnityEngine): styles and layout calls that draw nothing; a button reports a click only when the host pressed its label (GUI.PressButton).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;

        public GUIStyleState() { }

        internal GUIStyleState Copy() => new GUIStyleState { background = background, textColor = textColor };
    }

    [Serializable]
    public sealed class GUIStyle
    {
        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            normal = other.normal.Copy();
            hover = other.hover.Copy();
            active = other.active.Copy();
            fontSize = other.fontSize;
            alignment = other.alignment;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
        }

        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
        public GUIStyle horizontalSlider { get; set; } = new GUIStyle { name = "horizontalslider" };
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle { name = "horizontalsliderthumb" };
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle { name = "horizontalscrollbar" };
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle { name = "verticalscrollbar" };
    }

    public sealed class GUILayoutOption
    {
        internal enum Type { fixedWidth, fixedHeight }
        internal readonly Type type;
        internal readonly object value;
        internal GUILayoutOption(Type type, object value) { this.type = type; this.value = value; }
    }

    public class GUI
    {
        static GUISkin s_skin;
        static readonly List<string> s_pressed = new List<string>();

        static GUI() { StandIn.OnReset += () => s_pressed.Clear(); }

        /// <summary>Host API: the next button drawn with this label reports one click.</summary>
        public static void PressButton(string label) => s_pressed.Add(label ?? "");

        internal static bool TakePress(string label)
        {
            int i = s_pressed.IndexOf(label ?? "");
            if (i < 0) return false;
            s_pressed.RemoveAt(i);
            return true;
        }

        public static GUISkin skin
        {
            get
            {
                if ((object)s_skin == null || s_skin.m_destroyed) s_skin = new GUISkin { name = "GameSkin" };
                return s_skin;
            }
            set => s_skin = value;
        }

        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption(GUILayoutOption.Type.fixedWidth, width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption(GUILayoutOption.Type.fixedHeight, height);

        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }

        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }

        /// <summary>
        /// Unlike Unity, which returns true on the frame the user clicks, this stub returns true
        /// only when a press for this exact label is queued, and each call uses up one queued
        /// press.
        /// </summary>
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.TakePress(text);
        /// <summary>
        /// Always false, unlike Unity, which returns true on each frame the button is held down.
        /// </summary>
        public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options) => false;
        /// <summary>
        /// Returns the value it was given, unlike Unity, where dragging the thumb returns a new
        /// value between the bounds.
        /// </summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) => value;
    }
}
