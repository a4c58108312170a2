// Stand-in for the UnityEngine API (engine stand-in): the immediate-mode GUI (GUI, GUIContent, Event, EventType,
// ScaleMode) and the stand-in's record of what was drawn. Nothing is drawn: every label, button, box and texture
// that is visible on the screen is added to GUI.Records with its rect in screen GUI coordinates (origin top left,
// after groups, areas, scroll views and GUI.matrix). A click queued by the host (GUI.QueueClick) is seen by the
// first enabled GUI.Button / GUILayout.Button of the next OnGUI phase whose visible screen rect
// contains the point; that one call returns true and the click is used up. Until then Event.current is a MouseUp;
// after it, and in frames without a click, Event.current is a Repaint.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum EventType { MouseUp = 1, Repaint = 7, Used = 12 }

	public class GUIContent {
		public string text = "";
		public Texture image;

		public GUIContent(string text) {
			this.text = text;
		}

		public GUIContent(Texture image) {
			this.image = image;
		}
	}

	public class Event {
		static readonly Event s_current = new Event();

		public static Event current { get { return s_current; } }

		public EventType type = EventType.Repaint;

		public void Use() {
			type = EventType.Used;
		}
	}

	/// <summary>One element drawn in this frame's OnGUI phase (stand-in only).</summary>
	public class GUIRecord {
		/// <summary>"label", "button", "box" or "texture".</summary>
		public string Kind;
		/// <summary>The content's text; for "texture" the texture's name.</summary>
		public string Text;
		/// <summary>The name of the content's image, or null.</summary>
		public string Image;
		/// <summary>Screen GUI coordinates, origin top left.</summary>
		public Rect Rect;
		/// <summary>GUI.color at the call (alpha 0 means drawn but invisible).</summary>
		public Color Color;

		public override string ToString() {
			string s = Kind + " \"" + Text + "\"";
			if (Image != null && Kind != "texture") {
				s += " [" + Image + "]";
			}
			return s + string.Format(" at ({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", Rect.x, Rect.y, Rect.width, Rect.height)
				+ (Color.a < 1 ? string.Format(" alpha {0:0.##}", Color.a) : "");
		}
	}

	public static class GUI {
		struct Clip {
			public Vector2 offset;
			public Rect rect;
		}

		static readonly List<Clip> s_clips = new List<Clip>();
		static GUISkin s_skin;
		static GUISkin s_defaultSkin;
		static bool s_clickQueued;
		static Vector2 s_queuedPoint;
		static bool s_clickActive;
		static bool s_clickUsed;
		static Vector2 s_clickPoint;

		/// <summary>What the last OnGUI phase drew, in drawing order (stand-in only).</summary>
		public static readonly List<GUIRecord> Records = new List<GUIRecord>();

		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static bool enabled = true;

		public static GUISkin skin {
			get {
				if (s_skin == null) {
					s_skin = DefaultSkin;
				}
				return s_skin;
			}
			set { s_skin = value; }
		}

		static GUISkin DefaultSkin {
			get {
				if (s_defaultSkin == null) {
					s_defaultSkin = new GUISkin();
					s_defaultSkin.name = "DefaultSkin";
				}
				return s_defaultSkin;
			}
		}

		// ---- stand-in hooks for the host and the player loop ----

		/// <summary>A left click at a GUI point (origin top left), seen during the next OnGUI phase (stand-in only).</summary>
		public static void QueueClick(Vector2 guiPoint) {
			s_clickQueued = true;
			s_queuedPoint = guiPoint;
		}

		/// <summary>Start of the OnGUI phase: clears Records and takes the queued click (stand-in only).</summary>
		public static void EngineBeginFrame() {
			Records.Clear();
			GUILayout.BeginFrame();
			s_clickActive = s_clickQueued;
			s_clickPoint = s_queuedPoint;
			s_clickQueued = false;
			s_clickUsed = false;
		}

		/// <summary>
		/// Before each OnGUI call: matrix identity, colour white, enabled, default skin, no groups or layout,
		/// GUI.depth the behaviour's depth kept from its last call (read GUI.depth after the call) (stand-in only).
		/// </summary>
		public static void EngineBeginOnGUI(int behaviourDepth) {
			matrix = Matrix4x4.identity;
			color = Color.white;
			enabled = true;
			depth = behaviourDepth;
			s_skin = null;
			s_clips.Clear();
			GUILayout.BeginOnGUI();
			Event.current.type = s_clickActive && !s_clickUsed ? EventType.MouseUp : EventType.Repaint;
		}

		/// <summary>End of the OnGUI phase: a click no button took is dropped (stand-in only).</summary>
		public static void EngineEndFrame() {
			s_clickActive = false;
			s_clickUsed = false;
			Event.current.type = EventType.Repaint;
		}

		// ---- groups ----

		public static void BeginGroup(Rect position) {
			PushClip(position, Vector2.zero);
		}

		public static void EndGroup() {
			PopClip();
		}

		/// <summary>Enters a clip area at a rect of the current space; its contents are shifted by -scroll.</summary>
		internal static void PushClip(Rect local, Vector2 scroll) {
			Clip parent = CurrentClip;
			Clip c;
			c.offset = new Vector2(parent.offset.x + local.x - scroll.x, parent.offset.y + local.y - scroll.y);
			c.rect = Intersect(parent.rect, new Rect(parent.offset.x + local.x, parent.offset.y + local.y, local.width, local.height));
			s_clips.Add(c);
		}

		internal static void PopClip() {
			if (s_clips.Count > 0) {
				s_clips.RemoveAt(s_clips.Count - 1);
			}
		}

		static Clip CurrentClip {
			get {
				if (s_clips.Count > 0) {
					return s_clips[s_clips.Count - 1];
				}
				Clip c;
				c.offset = Vector2.zero;
				c.rect = new Rect(-1e9f, -1e9f, 2e9f, 2e9f);
				return c;
			}
		}

		static Rect Intersect(Rect a, Rect b) {
			float x = Mathf.Max(a.x, b.x);
			float y = Mathf.Max(a.y, b.y);
			float xMax = Mathf.Min(a.xMax, b.xMax);
			float yMax = Mathf.Min(a.yMax, b.yMax);
			return new Rect(x, y, Mathf.Max(0, xMax - x), Mathf.Max(0, yMax - y));
		}

		static bool Overlaps(Rect a, Rect b) {
			return a.xMax > b.x && a.x < b.xMax && a.yMax > b.y && a.y < b.yMax;
		}

		/// <summary>A rect of the current GUI space in screen GUI coordinates (groups, then GUI.matrix).</summary>
		internal static Rect ToScreen(Rect local) {
			Clip c = CurrentClip;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(local.x + c.offset.x, local.y + c.offset.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(local.xMax + c.offset.x, local.yMax + c.offset.y, 0));
			float x = Mathf.Min(a.x, b.x);
			float y = Mathf.Min(a.y, b.y);
			return new Rect(x, y, Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}

		/// <summary>A screen GUI point in the current GUI space (inverse GUI.matrix, then relative to the group).</summary>
		internal static Vector2 ScreenToLocal(Vector2 screen) {
			Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(screen.x, screen.y, 0));
			Clip c = CurrentClip;
			return new Vector2(p.x - c.offset.x, p.y - c.offset.y);
		}

		/// <summary>Whether any of the rect shows: inside the current groups and on the screen.</summary>
		static bool IsVisible(Rect local, Rect screen) {
			Clip c = CurrentClip;
			Rect global = new Rect(local.x + c.offset.x, local.y + c.offset.y, local.width, local.height);
			return Overlaps(global, c.rect) && Overlaps(screen, new Rect(0, 0, Screen.width, Screen.height));
		}

		internal static void Record(string kind, Rect local, string text, Texture image) {
			Rect screen = ToScreen(local);
			if (!IsVisible(local, screen)) {
				return;
			}
			GUIRecord r = new GUIRecord();
			r.Kind = kind;
			r.Text = text ?? "";
			r.Image = image != null ? image.name : null;
			r.Rect = screen;
			r.Color = color;
			Records.Add(r);
		}

		/// <summary>Records the button and answers whether the pending click hits it (and uses the click up).</summary>
		internal static bool DoButton(Rect local, GUIContent content) {
			Record("button", local, content.text, content.image);
			if (!enabled || !s_clickActive || s_clickUsed) {
				return false;
			}
			Vector2 p = ScreenToLocal(s_clickPoint);
			Clip c = CurrentClip;
			if (!local.Contains(p) || !c.rect.Contains(new Vector2(p.x + c.offset.x, p.y + c.offset.y))) {
				return false;
			}
			s_clickUsed = true;
			Event.current.Use();
			return true;
		}

		// ---- controls ----

		public static void Label(Rect position, string text) { Label(position, new GUIContent(text), skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }

		public static void Label(Rect position, GUIContent content, GUIStyle style) {
			Record("label", position, content.text, content.image);
		}

		public static void Box(Rect position, string text) { Box(position, new GUIContent(text), skin.box); }

		public static void Box(Rect position, GUIContent content, GUIStyle style) {
			Record("box", position, content.text, content.image);
		}

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), skin.button); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }

		public static bool Button(Rect position, GUIContent content, GUIStyle style) {
			return DoButton(position, content);
		}

		public static void DrawTexture(Rect position, Texture image) {
			DrawTexture(position, image, ScaleMode.StretchToFill, true, 0);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
			DrawTexture(position, image, scaleMode, true, 0);
		}

		/// <summary>ScaleToFit draws the image at its aspect inside the rect, centred; the other modes fill the rect.</summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) {
			if (image == null) {
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			Rect r = position;
			if (scaleMode == ScaleMode.ScaleToFit && position.height > 0 && image.height > 0) {
				float aspect = imageAspect != 0 ? imageAspect : (float)image.width / image.height;
				float rectAspect = position.width / position.height;
				if (aspect > rectAspect) {
					float h = position.width / aspect;
					r = new Rect(position.x, position.y + (position.height - h) / 2, position.width, h);
				}
				else {
					float w = position.height * aspect;
					r = new Rect(position.x + (position.width - w) / 2, position.y, w, position.height);
				}
			}
			Record("texture", r, image.name, image);
		}
	}
}
