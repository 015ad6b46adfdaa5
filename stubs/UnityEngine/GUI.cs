// Stand-in for the Unity engine: the immediate-mode GUI. Nothing is drawn: every call adds one
// numbered line to the frame's screen record (kind, text or value, rect). A button or toggle that
// the host clicked returns true (a toggle its flipped value) in the next frame; a text field or
// scrollbar returns the value that the host set, else the value passed in.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Font : Object { }

	public class RectOffset
	{
		public int left { get; set; }
		internal int right, top, bottom;
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
		internal GUIStyleState Copy() { return (GUIStyleState)MemberwiseClone(); }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; }
		public GUIStyleState hover { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState onNormal { get; set; }
		public GUIStyleState onHover { get; set; }
		public GUIStyleState onActive { get; set; }
		public TextAnchor alignment { get; set; }
		public Vector2 contentOffset { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public RectOffset padding { get; set; }
		public bool wordWrap { get; set; }

		public GUIStyle()
		{
			normal = new GUIStyleState(); hover = new GUIStyleState(); active = new GUIStyleState();
			onNormal = new GUIStyleState(); onHover = new GUIStyleState(); onActive = new GUIStyleState();
			padding = new RectOffset(0, 0, 0, 0);
			normal.textColor = Color.black;
		}
		public GUIStyle(GUIStyle other)
		{
			normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy();
			onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy();
			alignment = other.alignment; contentOffset = other.contentOffset; font = other.font;
			fontSize = other.fontSize; fontStyle = other.fontStyle; wordWrap = other.wordWrap;
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
		}
	}

	public sealed class GUISkin : Object { }

	public class GUI
	{
		static List<string> record = new List<string>();
		internal static int clickNumber = -1;
		internal static string clickText;
		internal static readonly Dictionary<int, string> values = new Dictionary<int, string>();
		static int applyClick = -1;
		static string applyText;
		static Dictionary<int, string> applyValues = new Dictionary<int, string>();

		public static GUISkin skin { get; set; }
		public static Color color { get; set; }
		public static Color backgroundColor { get; set; }

		static GUI() { Reset(); }
		internal static void Reset()
		{
			record = new List<string>(); clickNumber = -1; clickText = null; values.Clear();
			applyClick = -1; applyText = null; applyValues = new Dictionary<int, string>();
			color = Color.white; backgroundColor = Color.white; skin = null;
		}

		internal static void BeginFrame()
		{
			record = new List<string>();
			applyClick = clickNumber; applyText = clickText; applyValues = new Dictionary<int, string>(values);
			clickNumber = -1; clickText = null; values.Clear();
		}
		internal static List<string> EndFrame() { return record; }

		static int Add(string kind, string text, Rect rect)
		{
			int n = record.Count;
			record.Add(n + " " + kind + " \"" + (text ?? string.Empty).Replace("\n", "\\n") + "\" " + rect);
			return n;
		}
		static bool Clicked(int n, string text)
		{
			// A click is used up by the first control that matches it in the frame, so a second
			// button with the same text returns false.
			if (n == applyClick || (applyText != null && applyText == text))
			{
				applyClick = -1; applyText = null;
				return true;
			}
			return false;
		}

		public static void Label(Rect position, string text) { Add("Label", text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", text, position); }
		public static void Box(Rect position, string text) { Add("Box", text, position); }
		public static void Box(Rect position, string text, GUIStyle style) { Add("Box", text, position); }
		public static bool Button(Rect position, string text) { return Clicked(Add("Button", text, position), text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			int n = Add("Toggle " + value, text, position);
			return Clicked(n, text) ? !value : value;
		}
		public static string TextField(Rect position, string text)
		{
			int n = Add("TextField", text, position);
			string set;
			return applyValues.TryGetValue(n, out set) ? set : text;
		}
		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			int n = Add("HorizontalScrollbar", value.ToString(CultureInfo.InvariantCulture), position);
			string set;
			float v;
			if (applyValues.TryGetValue(n, out set) && float.TryParse(set, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return v;
			return value;
		}
		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Add("DrawTexture", image == null ? "null" : image.name, position);
		}
		/// <summary>
		/// BeginGroup only records a line and EndGroup does nothing. Unity makes the positions
		/// inside a group relative to its corner and clips to it; here positions are recorded as
		/// passed.
		/// </summary>
		public static void BeginGroup(Rect position) { Add("BeginGroup", string.Empty, position); }
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position); }
		public static void EndGroup() { }
		/// <summary>
		/// The scroll position comes back unchanged and no line is recorded, so a scroll view
		/// cannot be scrolled from the host.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
