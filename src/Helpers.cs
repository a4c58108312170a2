using UnityEngine;

/// <summary>
/// Small shared helpers for components, resources and the platform.
/// </summary>
public static class Helpers {
	/// <summary>
	/// The T on the component's GameObject, added when missing. AddComponent runs its Awake at once.
	/// </summary>
	public static T CreateComponentIfNotExists<T>(Component _owner) where T : Component {
		T component = _owner.GetComponent<T>();
		if (component == null) {
			component = _owner.gameObject.AddComponent<T>();
		}
		return component;
	}

	/// <summary>
	/// Resources.Load as T; null, with an error logged, when there is no such resource.
	/// </summary>
	public static T GetResource<T>(string _path) where T : Object {
		T resource = Resources.Load(_path) as T;
		if (resource == null) {
			Debug.LogError("Missing resource: " + _path);
		}
		return resource;
	}

	/// <summary>
	/// The platform the game runs on.
	/// </summary>
	public static RuntimePlatform platform {
		get { return Application.platform; }
	}

	/// <summary>
	/// True on Android and iOS, the platforms with a touch screen.
	/// </summary>
	public static bool onMobilePlatform {
		get {
			return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		}
	}
}
