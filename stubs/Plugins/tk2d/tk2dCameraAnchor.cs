// Stands in for 2D Toolkit's camera anchor (tk2dCameraAnchor): keeps its object at a corner, edge or centre of its camera's view, moved by an offset in pixels.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
	[SerializeField] tk2dBaseSprite.Anchor anchorPoint = tk2dBaseSprite.Anchor.UpperLeft;
	[SerializeField] Vector2 anchorOffsetPixels = Vector2.zero;
	[SerializeField] Camera anchorCamera;

	public Camera AnchorCamera
	{
		get { return anchorCamera; }
		set { anchorCamera = value; }
	}

	public Vector2 AnchorOffsetPixels
	{
		get { return anchorOffsetPixels; }
		set { anchorOffsetPixels = value; }
	}

	/// <summary>
	/// Puts the object where the anchor says now, rather than at the next frame.
	/// </summary>
	public void ForceUpdateTransform()
	{
		if (anchorCamera == null)
			return;
		int column = (int)anchorPoint % 3, row = (int)anchorPoint / 3;
		Vector3 position = transform.position;
		Vector3 anchor = anchorCamera.ViewportToWorldPoint(new Vector3(column * 0.5f, row * 0.5f, position.z - anchorCamera.transform.position.z));
		float worldPerPixel = anchorCamera.orthographic && anchorCamera.pixelHeight > 0 ? 2.0f * anchorCamera.orthographicSize / anchorCamera.pixelHeight : 1.0f;
		transform.position = new Vector3(anchor.x + anchorOffsetPixels.x * worldPerPixel, anchor.y + anchorOffsetPixels.y * worldPerPixel, position.z);
	}

	void Update()
	{
		ForceUpdateTransform();
	}
}
