// Stand-in for the Unity engine (a plain one, for this project's console host): immediate-mode GUI that
// draws nothing but records each control (EngineHost.DrawnControls); a Button fires only for a click that began on it,
// in the pass that runs before Update on a press or release frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2 }
	public enum ScaleMode { StretchToFill = 0 }
	public enum EventType { Repaint = 7 }

	[Serializable]
	public class GUIStyleState
	{
		[SerializeField] Color m_TextColor = Color.white;
		[SerializeField] Texture2D m_Background;

		public Color textColor { get { return m_TextColor; } set { m_TextColor = value; } }
		public Texture2D background { get { return m_Background; } set { m_Background = value; } }
	}

	[Serializable]
	public class GUIStyle
	{
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize;
		[SerializeField] FontStyle m_FontStyle;
		[SerializeField] TextAnchor m_Alignment;
		[SerializeField] bool m_WordWrap, m_RichText = true;
		[SerializeField] RectOffset m_Padding = new RectOffset();
		[SerializeField] GUIStyleState m_Normal = new GUIStyleState(), m_OnNormal = new GUIStyleState(), m_Active = new GUIStyleState();

		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		public bool wordWrap { get { return m_WordWrap; } set { m_WordWrap = value; } }
		public bool richText { get { return m_RichText; } set { m_RichText = value; } }
		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
		public GUIStyleState normal { get { return m_Normal; } }
		public GUIStyleState onNormal { get { return m_OnNormal; } }
		public GUIStyleState active { get { return m_Active; } }

		// An estimate: 0.6 of the font size per character, 1.2 per line, plus the padding.
		public Vector2 CalcSize(GUIContent content)
		{
			float size = m_FontSize > 0 ? m_FontSize : 13;
			string text = content == null || content.text == null ? "" : content.text;
			return new Vector2(text.Length * size * 0.6f + m_Padding.horizontal, size * 1.2f + m_Padding.vertical);
		}
	}

	public class GUIContent
	{
		internal string text;
		public GUIContent(string text) { this.text = text; }
	}

	public sealed class GUISkin : Object
	{
		internal GUISkin() { button.alignment = TextAnchor.MiddleCenter; }

		public GUIStyle label { get; } = new GUIStyle();
		public GUIStyle button { get; } = new GUIStyle();
	}

	/// <summary>
	/// Event.current is always this one Repaint event here, while in Unity OnGUI sees one event per
	/// input or layout step, with types such as Layout, MouseDown and MouseUp.
	/// </summary>
	public sealed class Event
	{
		static readonly Event repaint = new Event();
		public static Event current { get { return repaint; } }
		public EventType type { get { return EventType.Repaint; } }
	}

	public static class GUIUtility
	{
		// Drawing is not done, so rotation changes nothing.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public static class GUI
	{
		static GUISkin theSkin;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		static MonoBehaviour script;
		// Buttons (script and rectangle) that contained the mouse on the frame it was pressed.
		static readonly List<KeyValuePair<MonoBehaviour, Rect>> pressed = new List<KeyValuePair<MonoBehaviour, Rect>>();
		static bool mouseDown, mouseUp, clickTaken;
		static Vector2 mouse;

		public static GUISkin skin { get { if (theSkin == null) theSkin = new GUISkin(); return theSkin; } }

		public static void Box(Rect position, string text) { Record("Box", position, text); }
		/// <summary>
		/// The style is ignored here, for Box and Label alike, and only the kind, rectangle and
		/// text are recorded.
		/// </summary>
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text); }
		public static void Label(Rect position, string text) { Record("Label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, image == null ? "" : image.name); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("Button", position, text)); }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Clicked(Record("Toggle", position, text)) ? !value : value;
		}

		/// <summary>
		/// This only shifts later controls by the group's corner, while Unity's group also clips
		/// its contents to the group's rectangle.
		/// </summary>
		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup()
		{
			if (groups.Count > 0) offset = groups.Pop();
		}

		static Rect Record(string kind, Rect position, string text)
		{
			Rect r = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			EngineHost.DrawnControls.Add(new EngineHost.GuiControl { Kind = kind, Rect = r, Text = text });
			return r;
		}

		// True on the release frame for a control that contained the mouse when it was pressed, drawn by
		// the same script with the same rectangle; the first such control drawn takes the click.
		static bool Clicked(Rect r)
		{
			if (script == null || !r.Contains(mouse)) return false;
			if (mouseDown) pressed.Add(new KeyValuePair<MonoBehaviour, Rect>(script, r));
			if (!mouseUp || clickTaken) return false;
			foreach (KeyValuePair<MonoBehaviour, Rect> p in pressed)
				if (ReferenceEquals(p.Key, script) && p.Value.Equals(r)) { clickTaken = true; return true; }
			return false;
		}

		internal static void BeginFrame(bool mouseEvent)
		{
			EngineHost.DrawnControls.Clear();
			mouseDown = mouseEvent && Input.frameMouseDown;
			mouseUp = mouseEvent && Input.frameMouseUp;
			clickTaken = false;
			if (mouseDown) pressed.Clear();
			Vector3 m = Input.mousePosition;
			mouse = new Vector2(m.x, Screen.height - m.y);
		}

		internal static void BeginScript(MonoBehaviour mb)
		{
			script = mb;
			groups.Clear();
			offset = new Vector2(0, 0);
		}

		internal static void EndFrame()
		{
			script = null;
			if (mouseUp) pressed.Clear();
		}

		internal static void Reset()
		{
			theSkin = null;
			pressed.Clear();
			BeginScript(null);
		}
	}
}
