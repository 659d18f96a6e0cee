// Stands in for 2D Toolkit's sprite definition (tk2dSpriteDefinition): the geometry of one sprite in a collection.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;

	/// <summary>
	/// Centre and extents of the trimmed and untrimmed sprite.
	/// </summary>
	public Vector3[] boundsData = { Vector3.zero, Vector3.zero };
	public Vector3[] untrimmedBoundsData = { Vector3.zero, Vector3.zero };

	public Vector2 texelSize = Vector2.one;

	public Vector3[] positions = new Vector3[0];
	public Vector3[] normals = new Vector3[0];
	public Vector2[] uvs = new Vector2[0];
	public int[] indices = new int[0];
	public int materialId;

	public Bounds GetUntrimmedBounds()
	{
		return new Bounds(untrimmedBoundsData[0], untrimmedBoundsData[1]);
	}
}
