// Stand-in for the UnityEngine API (engine stand-in): GUILayout, GUILayoutOption, GUILayoutUtility. A plain
// one-pass layout: elements are placed one after another in columns (BeginVertical, areas, scroll views, the screen)
// and rows (BeginHorizontal) in the current GUI space, so GetLastRect gives the element's real rect at once. An
// element's size comes from its Width/Height options, else from its style (CalcSize; wrapped with CalcHeight when
// the text is wider than the room left). A row or column inside a column spans that column's width; areas have
// their rect's size; scroll views take the room left in their parent. FlexibleSpace shares out the room the same
// group (counted by its order in the frame) left free in the previous frame, since the group's content is only known
// at its end; in the first frame it is 0. Margins are not applied.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GUILayoutOption {
		internal enum Type { Width, Height, MaxWidth }

		internal readonly Type type;
		internal readonly float value;

		internal GUILayoutOption(Type type, float value) {
			this.type = type;
			this.value = value;
		}
	}

	public static class GUILayoutUtility {
		/// <summary>The rect of the last GUILayout element or group, in the current GUI space.</summary>
		public static Rect GetLastRect() {
			return GUILayout.s_lastRect;
		}
	}

	public static class GUILayout {
		enum Kind { Group, Screen, Area, ScrollView }

		class Group {
			public Kind kind;
			public bool vertical;
			public float x;
			public float y;
			public float width = -1;   // -1: from the content
			public float height = -1;
			public float cursor;       // along the main axis
			public float cross;        // widest element across
			public float fixedTotal;   // all but the flexible spaces, along the main axis
			public int flexCount;
			public float flexUnit;
			public Rect viewRect;      // a scroll view's own rect in its parent's space
		}

		static readonly List<Group> s_stack = new List<Group>();
		static Dictionary<int, Group> s_previous = new Dictionary<int, Group>();
		static Dictionary<int, Group> s_current = new Dictionary<int, Group>();
		static int s_sequence;
		internal static Rect s_lastRect = new Rect(0, 0, 1, 1);

		internal static void BeginFrame() {
			s_previous = s_current;
			s_current = new Dictionary<int, Group>();
			s_sequence = 0;
			s_stack.Clear();
		}

		internal static void BeginOnGUI() {
			s_stack.Clear();
			s_lastRect = new Rect(0, 0, 1, 1);
		}

		// ---- options ----

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Type.Width, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Type.Height, height); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(GUILayoutOption.Type.MaxWidth, maxWidth); }

		// ---- groups ----

		static Group Current {
			get {
				if (s_stack.Count == 0) {
					// GUILayout outside any area lays out down the screen.
					Group root = NewGroup(Kind.Screen, true);
					root.width = Screen.width;
					root.height = Screen.height;
					s_stack.Add(root);
				}
				return s_stack[s_stack.Count - 1];
			}
		}

		static Group NewGroup(Kind kind, bool vertical) {
			Group g = new Group();
			g.kind = kind;
			g.vertical = vertical;
			s_current[++s_sequence] = g;
			return g;
		}

		/// <summary>The flexible spaces' share of the room left free by the same group in the previous frame.</summary>
		static void SetFlexUnit(Group g) {
			Group last;
			if (!s_previous.TryGetValue(s_sequence, out last) || last.kind != g.kind || last.vertical != g.vertical
				|| last.flexCount == 0) {
				return;
			}
			float size = g.vertical ? g.height : g.width;
			if (size >= 0) {
				g.flexUnit = Mathf.Max(0, size - last.fixedTotal) / last.flexCount;
			}
		}

		static void ApplyGroupOptions(Group g, GUILayoutOption[] options) {
			if (options == null) {
				return;
			}
			foreach (GUILayoutOption o in options) {
				if (o.type == GUILayoutOption.Type.Width) {
					g.width = o.value;
				}
				else if (o.type == GUILayoutOption.Type.Height) {
					g.height = o.value;
				}
				else if (o.type == GUILayoutOption.Type.MaxWidth && g.width > o.value) {
					g.width = o.value;
				}
			}
		}

		static void BeginGroup(bool vertical, GUILayoutOption[] options) {
			Group parent = Current;
			Group g = NewGroup(Kind.Group, vertical);
			if (parent.vertical) {
				g.x = parent.x;
				g.y = parent.y + parent.cursor;
				g.width = parent.width;
			}
			else {
				g.x = parent.x + parent.cursor;
				g.y = parent.y;
			}
			ApplyGroupOptions(g, options);
			SetFlexUnit(g);
			s_stack.Add(g);
		}

		static void EndGroup(bool vertical) {
			if (s_stack.Count == 0 || s_stack[s_stack.Count - 1].kind != Kind.Group
				|| s_stack[s_stack.Count - 1].vertical != vertical) {
				Debug.LogError("GUILayout: End" + (vertical ? "Vertical" : "Horizontal") + " without its Begin");
				return;
			}
			Group g = s_stack[s_stack.Count - 1];
			s_stack.RemoveAt(s_stack.Count - 1);
			float w = g.width >= 0 ? g.width : (g.vertical ? g.cross : g.cursor);
			float h = g.height >= 0 ? g.height : (g.vertical ? g.cursor : g.cross);
			Add(w, h);
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(false, options); }
		public static void EndHorizontal() { EndGroup(false); }
		public static void BeginVertical(params GUILayoutOption[] options) { BeginGroup(true, options); }
		public static void EndVertical() { EndGroup(true); }

		public static void BeginArea(Rect screenRect) {
			GUI.PushClip(screenRect, Vector2.zero);
			Group g = NewGroup(Kind.Area, true);
			g.width = screenRect.width;
			g.height = screenRect.height;
			SetFlexUnit(g);
			s_stack.Add(g);
		}

		public static void EndArea() {
			if (!PopTo(Kind.Area)) {
				Debug.LogError("GUILayout: EndArea without BeginArea");
				return;
			}
			GUI.PopClip();
		}

		/// <summary>Pops groups left open down to and including the last group of that kind.</summary>
		static bool PopTo(Kind kind) {
			int i = s_stack.Count - 1;
			while (i >= 0 && s_stack[i].kind != kind) {
				i--;
			}
			if (i < 0) {
				return false;
			}
			s_stack.RemoveRange(i, s_stack.Count - i);
			return true;
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar,
			params GUILayoutOption[] options) {
			Group parent = Current;
			Group content = NewGroup(Kind.ScrollView, true);
			Group last;
			bool known = s_previous.TryGetValue(s_sequence, out last) && last.kind == Kind.ScrollView;
			float w = parent.vertical ? parent.width : (parent.width >= 0 ? Mathf.Max(0, parent.width - parent.cursor) : -1);
			float h = parent.vertical ? (parent.height >= 0 ? Mathf.Max(0, parent.height - parent.cursor) : -1) : parent.height;
			if (w < 0) {
				w = known ? ContentWidth(last) : 0;
			}
			if (h < 0) {
				h = known ? last.cursor : 0;
			}
			if (options != null) {
				foreach (GUILayoutOption o in options) {
					if (o.type == GUILayoutOption.Type.Width) {
						w = o.value;
					}
					else if (o.type == GUILayoutOption.Type.Height) {
						h = o.value;
					}
					else if (o.type == GUILayoutOption.Type.MaxWidth) {
						w = Mathf.Min(w, o.value);
					}
				}
			}
			Rect view = Add(w, h);
			// The position stays inside the content measured in the previous frame.
			if (known) {
				scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, ContentWidth(last) - w));
				scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, last.cursor - h));
			}
			GUI.PushClip(view, scrollPosition);
			content.width = w;
			content.viewRect = view;
			s_stack.Add(content);
			return scrollPosition;
		}

		static float ContentWidth(Group content) {
			return Mathf.Max(content.width, content.cross);
		}

		public static void EndScrollView() {
			int i = s_stack.Count - 1;
			while (i >= 0 && s_stack[i].kind != Kind.ScrollView) {
				i--;
			}
			if (i < 0) {
				Debug.LogError("GUILayout: EndScrollView without BeginScrollView");
				return;
			}
			Rect view = s_stack[i].viewRect;
			PopTo(Kind.ScrollView);
			GUI.PopClip();
			s_lastRect = view;
		}

		// ---- elements ----

		/// <summary>Places an element of that size next in the current group and returns its rect.</summary>
		static Rect Add(float w, float h) {
			Group g = Current;
			Rect r;
			if (g.vertical) {
				r = new Rect(g.x, g.y + g.cursor, w, h);
				Advance(g, h, w);
			}
			else {
				r = new Rect(g.x + g.cursor, g.y, w, h);
				Advance(g, w, h);
			}
			s_lastRect = r;
			return r;
		}

		static void Advance(Group g, float along, float across) {
			g.cursor += along;
			g.fixedTotal += along;
			g.cross = Mathf.Max(g.cross, across);
		}

		static Rect GetRect(GUIContent content, GUIStyle style, GUILayoutOption[] options) {
			Group g = Current;
			Vector2 natural = style.CalcSize(content);
			float room = g.width < 0 ? float.MaxValue : (g.vertical ? g.width : Mathf.Max(0, g.width - g.cursor));
			float w = natural.x;
			float h = natural.y;
			bool fixedW = false;
			bool fixedH = false;
			float maxW = float.MaxValue;
			if (options != null) {
				foreach (GUILayoutOption o in options) {
					if (o.type == GUILayoutOption.Type.Width) {
						w = o.value;
						fixedW = true;
					}
					else if (o.type == GUILayoutOption.Type.Height) {
						h = o.value;
						fixedH = true;
					}
					else if (o.type == GUILayoutOption.Type.MaxWidth) {
						maxW = o.value;
					}
				}
			}
			if (!fixedW) {
				w = Mathf.Min(w, Mathf.Min(room, maxW));
			}
			if (!fixedH && w < natural.x && style.wordWrap && content.image == null) {
				h = style.CalcHeight(content, w);
			}
			return Add(w, h);
		}

		public static void Space(float pixels) {
			Group g = Current;
			s_lastRect = g.vertical ? new Rect(g.x, g.y + g.cursor, 0, pixels) : new Rect(g.x + g.cursor, g.y, pixels, 0);
			Advance(g, pixels, 0);
		}

		public static void FlexibleSpace() {
			Group g = Current;
			g.flexCount++;
			s_lastRect = g.vertical ? new Rect(g.x, g.y + g.cursor, 0, g.flexUnit) : new Rect(g.x + g.cursor, g.y, g.flexUnit, 0);
			g.cursor += g.flexUnit;
		}

		public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }

		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			GUI.Label(GetRect(content, style, options), content, style);
		}

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(image), GUI.skin.button, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(image), style, options); }

		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			return GUI.Button(GetRect(content, style, options), content, style);
		}
	}
}
