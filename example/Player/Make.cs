using UnityEngine;

namespace Player {
	/// <summary>
	/// Small builders for what an editor scene holds: objects, prefab templates, UI-kit controls and the assets
	/// (textures, skins, clips, materials) that the inspector would point at.
	/// </summary>
	static class Make {
		/// <summary>A scene object at a world position, optionally under a parent.</summary>
		public static GameObject Obj(string _name, Vector3 _position, Transform _parent = null) {
			GameObject g = new GameObject(_name);
			if (_parent != null) {
				g.transform.parent = _parent;
			}
			g.transform.position = _position;
			return g;
		}

		/// <summary>A child at a local position; a child of a prefab template becomes part of the template.</summary>
		public static GameObject Child(GameObject _parent, string _name, Vector3 _localPosition) {
			GameObject g = new GameObject(_name);
			g.transform.parent = _parent.transform;
			g.transform.localPosition = _localPosition;
			return g;
		}

		public static GameObject Prefab(string _name) {
			return GameObject.CreatePrefab(_name);
		}

		public static BoxCollider Box(GameObject _g, Vector3 _size, bool _trigger = false) {
			BoxCollider c = _g.AddComponent<BoxCollider>();
			c.size = _size;
			c.isTrigger = _trigger;
			return c;
		}

		public static SphereCollider Sphere(GameObject _g, float _radius, bool _trigger = false) {
			SphereCollider c = _g.AddComponent<SphereCollider>();
			c.radius = _radius;
			c.isTrigger = _trigger;
			return c;
		}

		public static Rigidbody Body(GameObject _g, bool _kinematic) {
			Rigidbody r = _g.AddComponent<Rigidbody>();
			r.isKinematic = _kinematic;
			r.useGravity = !_kinematic;
			return r;
		}

		public static MeshRenderer Mesh(GameObject _g, Material _material = null) {
			_g.AddComponent<MeshFilter>();
			MeshRenderer r = _g.AddComponent<MeshRenderer>();
			if (_material != null) {
				r.sharedMaterial = _material;
			}
			return r;
		}

		public static Texture2D Tex(string _name, int _width, int _height) {
			Texture2D t = new Texture2D(_width, _height);
			t.name = _name;
			return t;
		}

		public static GUISkin Skin(string _name) {
			GUISkin s = new GUISkin();
			s.name = _name;
			return s;
		}

		public static Material Mat(string _name, Color _color) {
			Material m = new Material();
			m.name = _name;
			m.color = _color;
			return m;
		}

		public static AudioClip Sound(string _name, float _length) {
			return new AudioClip(_name, _length);
		}

		public static AnimationClip Clip(string _name, float _length, WrapMode _mode = WrapMode.Default) {
			AnimationClip c = new AnimationClip(_name, _length);
			c.wrapMode = _mode;
			return c;
		}

		/// <summary>An Animation holding the clips under their names; the first is its default clip.</summary>
		public static Animation Anim(GameObject _g, params AnimationClip[] _clips) {
			Animation a = _g.AddComponent<Animation>();
			foreach (AnimationClip c in _clips) {
				a.AddClip(c, c.name);
			}
			a.clip = _clips.Length > 0 ? _clips[0] : null;
			return a;
		}

		public static AudioSource Audio(GameObject _g, AudioClip _clip, bool _loop = false) {
			AudioSource a = _g.AddComponent<AudioSource>();
			a.clip = _clip;
			a.loop = _loop;
			a.playOnAwake = false;
			return a;
		}

		/// <summary>A UI-kit control on its own object under a parent control's object.</summary>
		public static T Control<T>(Component _parent, string _name, bool _visible = true) where T : dfControl {
			GameObject g = Child(_parent.gameObject, _name, Vector3.zero);
			T c = g.AddComponent<T>();
			if (!_visible) {
				c.Opacity = 0f;
				c.IsVisible = false;
			}
			return c;
		}

		public static dfButton Button(Component _parent, string _name, string _text, bool _visible = true) {
			dfButton b = Control<dfButton>(_parent, _name, _visible);
			b.Text = _text;
			return b;
		}

		public static dfLabel Label(Component _parent, string _name, bool _visible = true) {
			return Control<dfLabel>(_parent, _name, _visible);
		}
	}
}
