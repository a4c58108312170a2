// Stand-in for the DF-GUI UI kit (df* controls): only the members the game calls; nothing is drawn, the host lists visible controls.
using System.Collections.Generic;
using UnityEngine;

public delegate void MouseEventHandler(dfControl control, dfMouseEventArgs mouseEvent);
public delegate void PropertyChangedEventHandler<T>(dfControl control, T value);

public class dfMouseEventArgs {
}

public class dfControl : MonoBehaviour {
	public event MouseEventHandler Click;
	/// <summary>Fires when the effective visibility (own flag and every parent control's) changes.</summary>
	public event PropertyChangedEventHandler<bool> IsVisibleChanged;

	[SerializeField] protected float m_opacity = 1f;
	[SerializeField] protected bool m_isVisible = true;

	public float Opacity {
		get { return m_opacity; }
		set { m_opacity = Mathf.Clamp01(value); }
	}

	/// <summary>True only while this control and every parent control are visible.</summary>
	public bool IsVisible {
		get {
			for (Transform t = transform; t != null; t = t.parent) {
				dfControl c = t.GetComponent<dfControl>();
				if (c != null && !c.m_isVisible) {
					return false;
				}
			}
			return true;
		}
		set {
			if (value == m_isVisible) {
				return;
			}
			ChangeVisibility(this, delegate() { m_isVisible = value; });
		}
	}

	public bool IsEnabled { get; set; } = true;
	public bool IsInteractive { get; set; } = true;
	public int ZOrder { get; set; }
	public int TabIndex { get; set; }
	public Vector3 RelativePosition { get; set; }
	public float Width { get; set; } = 100f;
	public float Height { get; set; } = 30f;

	/// <summary>The dfGUIManager in this control's parents, or else any in the scene.</summary>
	public dfGUIManager GUIManager {
		get {
			for (Transform t = transform; t != null; t = t.parent) {
				dfGUIManager m = t.GetComponent<dfGUIManager>();
				if (m != null) {
					return m;
				}
			}
			return FindObjectOfType<dfGUIManager>();
		}
	}

	/// <summary>Raises Click as a user's click on this control would.</summary>
	public void DoClick() {
		if (Click != null) {
			Click(this, new dfMouseEventArgs());
		}
	}

	/// <summary>Takes the focus; nothing reads it here.</summary>
	public void Focus() {
	}

	/// <summary>Asks for a redraw; nothing is drawn here.</summary>
	public void Invalidate() {
	}

	/// <summary>Makes the control a child of this one.</summary>
	public void AddControl(dfControl child) {
		ChangeVisibility(child, delegate() { child.transform.parent = transform; });
	}

	/// <summary>An instantiated copy starts without the original's event subscribers, as in the engine.</summary>
	protected override void EngineAfterClone() {
		Click = null;
		IsVisibleChanged = null;
	}

	/// <summary>Runs a change and raises IsVisibleChanged on every control under root whose effective visibility it changed.</summary>
	static void ChangeVisibility(dfControl root, System.Action change) {
		dfControl[] controls = root.GetComponentsInChildren<dfControl>();
		bool[] before = new bool[controls.Length];
		for (int i = 0; i < controls.Length; i++) {
			before[i] = controls[i].IsVisible;
		}
		change();
		for (int i = 0; i < controls.Length; i++) {
			bool now = controls[i].IsVisible;
			if (now != before[i] && controls[i].IsVisibleChanged != null) {
				controls[i].IsVisibleChanged(controls[i], now);
			}
		}
	}
}

public class dfLabel : dfControl {
	public string Text { get; set; } = "";
}

public class dfButton : dfControl {
	public string Text { get; set; } = "";
	public string BackgroundSprite { get; set; } = "";
}

public class dfSprite : dfControl {
	public string SpriteName { get; set; } = "";
}

public class dfProgressBar : dfControl {
	/// <summary>Also set by name by the tween stand-in.</summary>
	public float Value { get; set; }
}

public class dfPanel : dfControl {
}

public class dfScrollPanel : dfControl {
}

public class dfGUIManager : MonoBehaviour {
	static List<dfControl> s_modalStack = new List<dfControl>();

	public float UIScale { get; } = 1f;

	/// <summary>Screen pixels (origin bottom-left) to GUI coordinates (origin top-left).</summary>
	public Vector2 ScreenToGui(Vector2 position) {
		return new Vector2(position.x, Screen.height - position.y);
	}

	public static void PushModal(dfControl control) {
		s_modalStack.Add(control);
	}

	public static void PopModal() {
		if (s_modalStack.Count == 0) {
			throw new System.InvalidOperationException("Modal stack is empty");
		}
		s_modalStack.RemoveAt(s_modalStack.Count - 1);
	}

	/// <summary>The control on top of the modal stack, or null.</summary>
	public static dfControl GetModalControl() {
		return s_modalStack.Count > 0 ? s_modalStack[s_modalStack.Count - 1] : null;
	}
}
