// Stand-in for Unity's immediate-mode GUI (UnityEngine): GUI, GUIUtility, GUIStyle, GUISkin,
// GUIContent. Each call adds what it draws to the frame's list, which the host prints; a click
// that ended this frame inside a Button or Toggle makes it answer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerCenter }
	public enum ImagePosition { ImageLeft, ImageOnly, TextOnly }

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset(), padding = new RectOffset();
		public TextAnchor alignment;
		public ImagePosition imagePosition;
		public Vector2 contentOffset;
		public bool wordWrap;
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string style_name)
		{
			foreach (GUIStyle style in customStyles)
				if (style.name == style_name) return style;
			Debug.LogWarning("Unable to find style '" + style_name + "' in skin '" + name + "'");
			return null;
		}
	}

	/// <summary>One thing drawn: its kind (label, button, toggle, texture), its text, the name of
	/// its image, and its place on the screen (top-left origin).</summary>
	public class DrawnItem
	{
		public string kind, text, image;
		public Rect rect;
		public bool enabled, on;
		public override string ToString()
		{
			string s = kind + " " + rect;
			if (!string.IsNullOrEmpty(image)) s += " " + image;
			if (!string.IsNullOrEmpty(text)) s += " \"" + text.Replace("\n", "\\n") + "\"";
			if (on) s += " (on)";
			if (!enabled) s += " (disabled)";
			return s;
		}
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static Color color = Color.white;
		/// <summary>What the last OnGUI pass drew, in order.</summary>
		public static List<DrawnItem> drawn = new List<DrawnItem>();
		static List<DrawnItem> m_drawing = new List<DrawnItem>();
		/// <summary>The open groups' rects on the screen, innermost on top.</summary>
		static readonly Stack<Rect> m_groups = new Stack<Rect>();
		static Vector2? m_click;
		internal static float m_angle;
		internal static Vector2 m_pivot;

		/// <summary>A click (press and release) at this GUI point, answered in this frame's OnGUI.</summary>
		public static void click(Vector2 point) { m_click = point; }

		internal static void begin_frame()
		{
			m_drawing = new List<DrawnItem>();
			m_groups.Clear();
			m_angle = 0;
		}

		internal static void end_frame()
		{
			drawn = m_drawing;
			m_click = null;
		}

		/// <summary>A rect in the innermost group's space, on the screen.</summary>
		static Rect place(Rect r)
		{
			if (m_groups.Count > 0) { r.x += m_groups.Peek().x; r.y += m_groups.Peek().y; }
			return r;
		}

		static Rect add(string kind, Rect rect, string text, Texture image)
		{
			Rect r = place(rect);
			m_drawing.Add(new DrawnItem { kind = kind, rect = r, text = text, image = image ? image.name : null, enabled = enabled });
			return r;
		}

		static bool clicked(Rect r)
		{
			if (m_click == null || !enabled) return false;
			Vector2 p = m_click.Value;
			if (m_angle != 0)
			{
				// Undo the rotation around the pivot to find the point in the control's own space.
				double a = -m_angle * Math.PI / 180, dx = p.x - m_pivot.x, dy = p.y - m_pivot.y;
				p = new Vector2((float)(m_pivot.x + dx * Math.Cos(a) - dy * Math.Sin(a)), (float)(m_pivot.y + dx * Math.Sin(a) + dy * Math.Cos(a)));
			}
			if (!r.Contains(p)) return false;
			// A group clips what it holds.
			foreach (Rect g in m_groups) if (!g.Contains(p)) return false;
			m_click = null;
			return true;
		}

		static Texture image_of(GUIContent content, GUIStyle style)
		{
			if (content.image) return content.image;
			return style != null ? style.normal.background : null;
		}

		public static void Label(Rect rect, string text, GUIStyle style) { Label(rect, new GUIContent(text), style); }
		public static void Label(Rect rect, GUIContent content, GUIStyle style) { add("label", rect, content.text, image_of(content, style)); }

		public static bool Button(Rect rect, GUIContent content) { return Button(rect, content, null); }
		public static bool Button(Rect rect, GUIContent content, GUIStyle style)
		{
			return clicked(add("button", rect, content.text, image_of(content, style)));
		}

		public static bool Toggle(Rect rect, bool value, GUIContent content) { return Toggle(rect, value, content, null); }
		public static bool Toggle(Rect rect, bool value, GUIContent content, GUIStyle style)
		{
			Texture image = content.image ? content.image : (style == null ? null : (value ? style.onNormal : style.normal).background);
			bool now = clicked(add("toggle", rect, content.text, image)) ? !value : value;
			m_drawing[m_drawing.Count - 1].on = now;
			return now;
		}

		public static void DrawTexture(Rect rect, Texture image) { add("texture", rect, null, image); }

		public static void BeginGroup(Rect rect) { m_groups.Push(place(rect)); }
		public static void EndGroup() { m_groups.Pop(); }
	}

	public static class GUIUtility
	{
		/// <summary>Turns what is drawn after it around the pivot; the angles add up within a frame.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.m_angle += angle;
			GUI.m_pivot = pivot;
		}
	}
}
