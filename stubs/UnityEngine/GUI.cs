// Stand-in for Unity's immediate-mode GUI: GUI, GUIStyle and GUITexture. Each frame the
// engine runs every OnGUI once, the top (lowest depth) first; controls are recorded with their
// absolute rects, and a released left button is taken by the first enabled button under it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth = true;
	}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	/// <summary>One control drawn in a frame, as the start program reads it.</summary>
	public class GUIControl
	{
		public string kind;
		public Rect rect;
		public string text;
		public string style;
		public bool enabled;
		public int depth;
		public string owner;
		public Texture texture;
	}

	public static class GUI
	{
		public static int depth;
		public static bool enabled = true;
		public static Color color = new Color(1f, 1f, 1f, 1f);

		/// <summary>The controls drawn in the last frame, top first.</summary>
		public static List<GUIControl> Drawn = new List<GUIControl>();
		/// <summary>Text typed by the start program, taken by the focused text field in the next frame.</summary>
		public static string Typed = "";

		static List<GUIControl> drawing = new List<GUIControl>();
		static readonly Stack<KeyValuePair<Vector2, Rect>> groups = new Stack<KeyValuePair<Vector2, Rect>>();
		static Vector2 offset;
		static Rect clip;
		static bool clickTaken;
		static string nextName, focused, owner;
		static int focusedIndex = -1, controlIndex;
		static readonly HashSet<string> named = new HashSet<string>();
		static bool mouseUp, mouseDown, mouseHeld;
		static Vector2 mouse;

		internal static void BeginFrame()
		{
			drawing = new List<GUIControl>();
			groups.Clear(); offset = Vector2.zero; clip = new Rect(0f, 0f, Screen.width, Screen.height); clickTaken = false; controlIndex = 0; named.Clear();
			mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			mouseUp = Input.GetMouseButtonUp(0); mouseDown = Input.GetMouseButtonDown(0); mouseHeld = Input.GetMouseButton(0);
			Event.current = new Event { mousePosition = mouse, type = mouseDown ? EventType.MouseDown : mouseUp ? EventType.MouseUp : EventType.Repaint };
		}
		internal static void BeginScript(MonoBehaviour b) { owner = b.GetType().Name; enabled = true; color = new Color(1f, 1f, 1f, 1f); }
		internal static void EndFrame() { Drawn = drawing; Typed = ""; }

		static GUIControl Record(string kind, Rect r, string text, GUIStyle style, Texture tex)
		{
			GUIControl c = new GUIControl
			{
				kind = kind, rect = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height), text = text ?? "",
				style = style == null ? "" : style.name, enabled = enabled, depth = depth, owner = owner,
				texture = tex ?? (style != null ? style.normal.background : null)
			};
			if (c.rect.xMax > clip.xMin && c.rect.xMin < clip.xMax && c.rect.yMax > clip.yMin && c.rect.yMin < clip.yMax) drawing.Add(c);
			controlIndex++;
			return c;
		}
		static bool Under(GUIControl c) { return c.rect.Contains(mouse) && clip.Contains(mouse); }

		public static void Label(Rect position, string text) { Record("Label", position, text, null, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style, null); }
		public static void Label(Rect position, Texture image) { Record("Label", position, "", null, image); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, "", style, image); }
		public static void Box(Rect position, string text) { Record("Box", position, text, null, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style, null); }
		public static void Box(Rect position, Texture image) { Record("Box", position, "", null, image); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", position, "", style, image); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, "", null, image); }

		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		public static bool Button(Rect position, Texture image) { return Click(Record("Button", position, "", null, image)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Click(Record("Button", position, "", style, image)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Click(Record("Button", position, text, style, null)); }
		static bool Click(GUIControl c)
		{
			// Any left-button release over the button counts here; in Unity a button returns true
			// only when the press also began on that same button.
			if (!mouseUp || clickTaken || !enabled || !Under(c)) return false;
			clickTaken = true;
			return true;
		}

		public static bool RepeatButton(Rect position, string text) { return RepeatButton(position, text, null); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			GUIControl c = Record("RepeatButton", position, text, style, null);
			// True whenever the left button is held over the control, wherever the press began;
			// Unity's RepeatButton fires only for a press that started on it.
			if (!mouseHeld || clickTaken || !enabled || !Under(c)) return false;
			clickTaken = true;
			return true;
		}

		public static string TextField(Rect position, string text) { return TextField(position, text, -1, null); }
		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, null); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			string name = nextName; nextName = null;
			GUIControl c = Record("TextField", position, text, style, null);
			if (name != null) named.Add(name);
			if (mouseDown && enabled && !clickTaken && Under(c)) { focused = name; focusedIndex = controlIndex; clickTaken = true; }
			bool hasFocus = name != null ? focused == name : focusedIndex == controlIndex;
			if (hasFocus && enabled && Typed.Length > 0)
			{
				// Typed text is appended to the end of the field here; Unity inserts it at the
				// cursor.
				text = (text ?? "") + Typed; Typed = "";
				if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
				c.text = text;
			}
			return text;
		}
		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focused = name; focusedIndex = -1; }
		/// <summary>As in Unity, the name of the focused control only while a control of that name is drawn.</summary>
		public static string GetNameOfFocusedControl() { return focused != null && named.Contains(focused) ? focused : ""; }

		public static void BeginGroup(Rect position) { BeginGroup(position, (GUIStyle)null); }
		public static void BeginGroup(Rect position, GUIStyle style)
		{
			if (style != null && style.normal.background != null) Record("Group", position, "", style, null);
			groups.Push(new KeyValuePair<Vector2, Rect>(offset, clip));
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
			float x0 = Mathf.Max(clip.xMin, offset.x), y0 = Mathf.Max(clip.yMin, offset.y);
			clip = new Rect(x0, y0, Mathf.Max(0f, Mathf.Min(clip.xMax, offset.x + position.width) - x0), Mathf.Max(0f, Mathf.Min(clip.yMax, offset.y + position.height) - y0));
		}
		public static void EndGroup()
		{
			if (groups.Count == 0) return;
			var g = groups.Pop();
			offset = g.Key; clip = g.Value;
		}
	}
}
