/*
 * Smooths the camera's distance and target offset toward values that gameplay requests, and after
 * each level load hands the player transform to the scene's camera; other code reads the smoothed
 * properties.
 */
using UnityEngine;

public class GameCamera : GameComponent {
	public const float kDefaultCameraDistance = 35.0f;
	public const float kDefaultFOV = 35.0f;
	public const float kDefaultNearClip = 20.0f;
	public const float kDefaultFarClip = 700.0f;
	public const float kDefaultAspect = 16.0f / 9.0f;

	MainMenu mainMenuCamera;

	void Start () {
		m_desiredCameraDistance = kDefaultCameraDistance;
		m_cameraTargetOffset = Vector3.zero;
	}

	public MarbelousCamera marbelousCamera { get; private set; }

	float m_desiredCameraDistance;
	Vector3 m_cameraTargetOffset;

	public Vector3 cameraTargetOffset { get; private set; }
	public float cameraDistance { get; private set; }

	public void OnLevelLoaded () {
		// Resets only the distance; the target offset is kept.
		m_desiredCameraDistance = kDefaultCameraDistance;
		marbelousCamera = FindObjectOfType(typeof(MarbelousCamera)) as MarbelousCamera;
		if (marbelousCamera != null) {
			SetupMarbelousCamera();
		}
	}

	void SetupMarbelousCamera () {
		marbelousCamera.m_playerTransform = GPlayer.PlayerTransform;
	}

	public void SetDesiredCameraDistance(float _distance, Vector2 _targetOffset) {
		m_desiredCameraDistance = _distance;
		m_cameraTargetOffset = new Vector3(_targetOffset.x, _targetOffset.y, 0.0f);
	}

	void Update () {
		// Each frame closes a deltaTime*3 share of the gap, about 5 percent at 60 fps. Distance
		// starts at 0, so after startup it ramps up toward 35.
		cameraDistance = Mathf.Lerp(cameraDistance, m_desiredCameraDistance, Time.deltaTime * 3.0f); 
		cameraTargetOffset = Vector3.Lerp(cameraTargetOffset, m_cameraTargetOffset, Time.deltaTime * 3.0f);
	}
}
