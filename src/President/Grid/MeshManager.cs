/*
 * Caches one mesh per width and height and calls creator only on the first request for a size.
 * Every caller gets its own Instantiate copy, so edits to it never reach the cached mesh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace President.Grid
{
	internal class MeshManager
	{
		public MeshManager()
		{
		}
		
		private static Dictionary<Vector2, Mesh> meshes = new Dictionary<Vector2, Mesh>();

		public static Mesh Acquire(int width, int height, Func<Mesh> creator)
		{
			var key = new Vector2(width, height);

			if (!meshes.ContainsKey(key))	{
				meshes[key] = creator();
			}

			return Mesh.Instantiate(meshes[key]) as Mesh;
		}
	}
}
