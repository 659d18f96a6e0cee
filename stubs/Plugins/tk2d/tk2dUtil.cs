// Stands in for 2D Toolkit's helpers (tk2dUtil): the meshes it makes.
using UnityEngine;

public static class tk2dUtil
{
	public static Mesh CreateMesh()
	{
		return new Mesh();
	}
}
