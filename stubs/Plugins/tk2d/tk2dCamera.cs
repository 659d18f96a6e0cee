// Stands in for 2D Toolkit's camera (tk2dCamera): its native resolution, settings and the screen extents computed from the screen size.
using System.Linq;
using UnityEngine;

/// <summary>
/// The settings a tk2dCamera gives its Unity camera.
/// </summary>
[System.Serializable]
public class tk2dCameraSettings
{
	public float orthographicSize = 10.0f;
	public Rect rect = new Rect(0, 0, 1, 1);
}

public class tk2dCamera : MonoBehaviour
{
	static tk2dCamera s_instance;

	public int nativeResolutionWidth = 960;
	public int nativeResolutionHeight = 640;
	public bool forceResolutionInEditor;

	[SerializeField] tk2dCameraSettings cameraSettings = new tk2dCameraSettings();

	/// <summary>
	/// The first tk2dCamera that woke, or any there is.
	/// </summary>
	public static tk2dCamera Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = FindObjectsOfType<tk2dCamera>().FirstOrDefault();
			return s_instance;
		}
	}

	public tk2dCameraSettings CameraSettings
	{
		get { return cameraSettings; }
	}

	/// <summary>
	/// The Unity camera that draws for this one.
	/// </summary>
	public Camera ScreenCamera
	{
		get { return GetComponent<Camera>(); }
	}

	/// <summary>
	/// The screen size in pixels.
	/// </summary>
	public Vector2 TargetResolution
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	/// <summary>
	/// The native resolution's rectangle.
	/// </summary>
	public Rect NativeScreenExtents
	{
		get { return new Rect(0, 0, nativeResolutionWidth, nativeResolutionHeight); }
	}

	/// <summary>
	/// What the screen shows, in native pixels: the native rectangle fitted into the screen and widened
	/// (or heightened) to the screen's shape, centred on it.
	/// </summary>
	public Rect ScreenExtents
	{
		get
		{
			float scale = Mathf.Min(Screen.width / (float)nativeResolutionWidth, Screen.height / (float)nativeResolutionHeight);
			float width = Screen.width / scale, height = Screen.height / scale;
			return new Rect((nativeResolutionWidth - width) / 2, (nativeResolutionHeight - height) / 2, width, height);
		}
	}

	void Awake()
	{
		if (s_instance == null)
			s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}
}
