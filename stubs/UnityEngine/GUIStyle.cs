// Stand-in for the UnityEngine API (engine stand-in): GUIStyle, RectOffset, GUISkin, TextAnchor.
// No font is rasterised: text is measured from its length (each character fontSize * 0.5 wide, each line
// fontSize * 1.2 high, rounded up), with greedy word wrapping when wordWrap is set.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TextAnchor { UpperCenter = 1, MiddleCenter = 4, LowerCenter = 7, LowerRight = 8 }

	public class RectOffset {
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset() {
		}

		public RectOffset(int left, int right, int top, int bottom) {
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }

		internal RectOffset Copy() {
			return new RectOffset(left, right, top, bottom);
		}
	}

	public class GUIStyle {
		/// <summary>Font size used for measuring when fontSize is 0 (the font's own size).</summary>
		internal const int kDefaultFontSize = 16;

		static GUIStyle s_none;

		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public RectOffset padding = new RectOffset();
		public float fixedWidth;
		public float fixedHeight;

		public GUIStyle() {
		}

		public GUIStyle(GUIStyle other) {
			name = other.name;
			fontSize = other.fontSize;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			padding = other.padding.Copy();
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}

		/// <summary>An empty style: no background, no padding.</summary>
		public static GUIStyle none {
			get {
				if (s_none == null) {
					s_none = new GUIStyle();
					s_none.name = "none";
				}
				return s_none;
			}
		}

		/// <summary>A style name stands for the style of that name in the current GUI.skin.</summary>
		public static implicit operator GUIStyle(string str) {
			return GUI.skin.GetStyle(str);
		}

		float CharWidth { get { return (fontSize > 0 ? fontSize : kDefaultFontSize) * 0.5f; } }
		float LineHeight { get { return (float)Math.Ceiling((fontSize > 0 ? fontSize : kDefaultFontSize) * 1.2f); } }

		/// <summary>Width and height of the content drawn without wrapping (fixedWidth/fixedHeight win when set).</summary>
		public Vector2 CalcSize(GUIContent content) {
			float w;
			float h;
			if (content != null && content.image != null) {
				w = content.image.width;
				h = content.image.height;
			}
			else {
				string[] lines = SplitLines(content);
				int longest = 0;
				foreach (string line in lines) {
					longest = Math.Max(longest, line.Length);
				}
				w = longest * CharWidth;
				h = lines.Length * LineHeight;
			}
			w += padding.horizontal;
			h += padding.vertical;
			if (fixedWidth != 0) {
				w = fixedWidth;
			}
			if (fixedHeight != 0) {
				h = fixedHeight;
			}
			return new Vector2(w, h);
		}

		/// <summary>Height of the content at the given width, wrapping words when wordWrap is set.</summary>
		public float CalcHeight(GUIContent content, float width) {
			if (fixedHeight != 0) {
				return fixedHeight;
			}
			if (content != null && content.image != null) {
				return content.image.height + padding.vertical;
			}
			return CountLines(content, width - padding.horizontal) * LineHeight + padding.vertical;
		}

		/// <summary>
		/// maxWidth: the widest line unwrapped; minWidth: the widest word when wordWrap is set, else the same as
		/// maxWidth. Both include the padding; fixedWidth wins when set.
		/// </summary>
		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth) {
			if (fixedWidth != 0) {
				minWidth = maxWidth = fixedWidth;
				return;
			}
			maxWidth = CalcSize(content).x;
			minWidth = maxWidth;
			if (wordWrap && (content == null || content.image == null)) {
				int longestWord = 0;
				foreach (string line in SplitLines(content)) {
					foreach (string word in line.Split(' ')) {
						longestWord = Math.Max(longestWord, word.Length);
					}
				}
				minWidth = longestWord * CharWidth + padding.horizontal;
			}
		}

		static string[] SplitLines(GUIContent content) {
			string text = content != null && content.text != null ? content.text : "";
			return text.Replace("\r\n", "\n").Split('\n');
		}

		int CountLines(GUIContent content, float textWidth) {
			string[] lines = SplitLines(content);
			if (!wordWrap) {
				return lines.Length;
			}
			int maxChars = Math.Max(1, (int)Math.Floor(textWidth / CharWidth));
			int count = 0;
			foreach (string line in lines) {
				// Greedy wrapping: words are added while the line fits; a word longer than a line is broken.
				int used = 0;
				count++;
				foreach (string word in line.Split(' ')) {
					int len = word.Length;
					int needed = used == 0 ? len : used + 1 + len;
					if (needed <= maxChars) {
						used = needed;
						continue;
					}
					if (used > 0) {
						count++;
					}
					while (len > maxChars) {
						count++;
						len -= maxChars;
					}
					used = len;
				}
			}
			return count;
		}
	}

	public class GUISkin : Object {
		public GUIStyle box;
		public GUIStyle button;
		public GUIStyle label;
		public GUIStyle horizontalScrollbar;
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUISkin() {
			label = new GUIStyle();
			label.name = "label";
			label.wordWrap = true;
			label.padding = new RectOffset(2, 2, 1, 2);

			button = new GUIStyle();
			button.name = "button";
			button.alignment = TextAnchor.MiddleCenter;
			button.padding = new RectOffset(6, 6, 3, 3);

			box = new GUIStyle();
			box.name = "box";
			box.alignment = TextAnchor.UpperCenter;
			box.padding = new RectOffset(4, 4, 4, 4);

			horizontalScrollbar = new GUIStyle();
			horizontalScrollbar.name = "horizontalscrollbar";
			horizontalScrollbar.fixedHeight = 15;
		}

		/// <summary>
		/// The style of that name (built-in or custom, ignoring case). A name not yet known gets a new style, a copy of
		/// the label style, added to customStyles, so a skin made without its asset data still answers.
		/// </summary>
		public GUIStyle GetStyle(string styleName) {
			GUIStyle[] builtIn = { box, button, label, horizontalScrollbar };
			foreach (GUIStyle s in builtIn) {
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) {
					return s;
				}
			}
			if (customStyles == null) {
				customStyles = new GUIStyle[0];
			}
			foreach (GUIStyle s in customStyles) {
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) {
					return s;
				}
			}
			GUIStyle created = new GUIStyle(label);
			created.name = styleName;
			List<GUIStyle> list = new List<GUIStyle>(customStyles);
			list.Add(created);
			customStyles = list.ToArray();
			return created;
		}
	}
}
