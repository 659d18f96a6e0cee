/*
 * Keeps this object pinned to one of nine anchor points on another object's renderer bounds, plus
 * an offset, in edit mode as well as in play. Init disables the component when there is no target
 * or no renderer. Otherwise LateUpdate repositions the object either every frame or only when the
 * bounds differ from those of the last placement, which are kept in beforeBounds.
 */
using UnityEngine;


[ExecuteInEditMode]
public class BoundsAnchor : MonoBehaviour
{
	[SerializeField]
	private TextAnchor anchor;

	[SerializeField]
	private GameObject target;

	[SerializeField]
	private Vector3 offset;

	[SerializeField]
	private bool updateEveryFrame;

	private Renderer targetRenderer;
	/// <summary>
	/// Bounds from the last placement; a non-forced Reposition compares against these to skip
	/// frames where nothing changed.
	/// </summary>
	private Bounds beforeBounds;

	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		if (target == null)
		{
			enabled = false;
			return;
		}

		targetRenderer = target.renderer;
		
		if (targetRenderer == null)
		{
			enabled = false;
			return;
		}

		enabled = true;

		Reposition(true);
	}
	
	private void LateUpdate()
	{
		if (updateEveryFrame)
		{
			Reposition(true);
		}
		else
		{
			Reposition(false);
		}
	}
	
	private void Reposition(bool force)
	{
		var currentBounds = target.renderer.bounds;
		
		if (!force && currentBounds == beforeBounds) { return; }
		
		beforeBounds = currentBounds;
		
		// Only the x and y of the bounds size are used, so the anchor never shifts the object
		// along z.
		var size = (Vector2)currentBounds.size;
		var x = 0f;
		var y = 0f;
		
		// Shifts from the bounds centre by half the size on each axis. For example, LowerRight on
		// 4×2 bounds gives (2, -1). Any anchor value not listed here leaves the object at the
		// centre.
		switch (anchor)
		{
		case TextAnchor.UpperLeft:
			x = -size.x * 0.5f; 
			y = size.y * 0.5f;
			break;
		case TextAnchor.UpperCenter:
			y = size.y * 0.5f;                    
			break;
		case TextAnchor.UpperRight:
			x = size.x * 0.5f;
			y = size.y * 0.5f;
			break;
		case TextAnchor.MiddleLeft:
			x = -size.x * 0.5f;                    
			break;
		case TextAnchor.MiddleCenter:
			break;
		case TextAnchor.MiddleRight:    
			x = size.x * 0.5f;
			break;
		case TextAnchor.LowerLeft:
			x = -size.x * 0.5f;
			y = -size.y * 0.5f;                    
			break;
		case TextAnchor.LowerCenter:
			y = -size.y * 0.5f;                    
			break;
		case TextAnchor.LowerRight:
			x = size.x * 0.5f;
			y = -size.y * 0.5f;
			break;
		}
		
		// The offset is added in world space after the anchor shift.
		transform.position = currentBounds.center + new Vector3(x, y, 0f) + offset;
	}
}
