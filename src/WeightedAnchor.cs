/*
 * On Start, moves the object toward the edge or corner chosen by m_anchor. The distance is a
 * weighted share of how much the current screen extents differ from the native ones. The anchor
 * sets the sign on each axis, and center anchors leave that axis unmoved.
 */
using UnityEngine;

public class WeightedAnchor : MonoBehaviour
{
	[SerializeField]
    tk2dBaseSprite.Anchor m_anchor;

	[SerializeField]
	Vector2 m_weight = new Vector2(0.5f, 0.5f);

	void Start()
	{
		// The extra width is halved because it is split across both sides. For example, width 1136
		// against a native 960 gives 88, and a weight of 0.5 then moves the object 44.
		float extentX = (tk2dCamera.Instance.ScreenExtents.width - tk2dCamera.Instance.NativeScreenExtents.width) / 2.0f;
		float extentY = (tk2dCamera.Instance.ScreenExtents.height - tk2dCamera.Instance.NativeScreenExtents.height) / 2.0f;
		Move(new Vector2(m_weight.x * extentX, m_weight.y * extentY));
	}

	void Move(Vector2 offset)
	{
		switch (m_anchor)
		{
		case tk2dBaseSprite.Anchor.UpperLeft:
			transform.Translate(-offset.x, offset.y, 0.0f);
			break;
		case tk2dBaseSprite.Anchor.UpperCenter:
			transform.Translate(0.0f, offset.y, 0.0f);
			break;
		case tk2dBaseSprite.Anchor.UpperRight:
			transform.Translate(offset.x, offset.y, 0.0f);
			break;
		case tk2dBaseSprite.Anchor.MiddleLeft:
			transform.Translate(-offset.x, 0.0f, 0.0f);
			break;
		case tk2dBaseSprite.Anchor.MiddleCenter:
			transform.Translate(0.0f, 0.0f, 0.0f);
			break;
		case tk2dBaseSprite.Anchor.MiddleRight:
			transform.Translate(offset.x, 0.0f, 0.0f);
			break;
		case tk2dBaseSprite.Anchor.LowerLeft:
			transform.Translate(-offset.x, -offset.y, 0.0f);
			break;
		case tk2dBaseSprite.Anchor.LowerCenter:
			transform.Translate(0.0f, -offset.y, 0.0f);
			break;
		case tk2dBaseSprite.Anchor.LowerRight:
			transform.Translate(offset.x, -offset.y, 0.0f);
			break;
		}
	}
}
