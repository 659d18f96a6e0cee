// Stands in for 2D Toolkit's clipped sprite (tk2dClippedSprite): keeps its clip rectangle's top-right corner.
using UnityEngine;

public class tk2dClippedSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _clipTopRight = Vector2.one;

	public Vector2 clipTopRight
	{
		get { return _clipTopRight; }
		set { _clipTopRight = value; }
	}
}
