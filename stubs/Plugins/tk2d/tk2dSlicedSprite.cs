// Stands in for 2D Toolkit's nine-sliced sprite (tk2dSlicedSprite): keeps its dimensions and borders.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _dimensions = new Vector2(50.0f, 50.0f);

	public float borderTop = 0.2f;
	public float borderBottom = 0.2f;

	/// <summary>
	/// Size in pixels.
	/// </summary>
	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}

	/// <summary>
	/// Rebuilds the mesh; there is none to build here.
	/// </summary>
	public void Build()
	{
	}
}
