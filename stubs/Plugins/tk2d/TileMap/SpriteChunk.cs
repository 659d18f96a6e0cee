// Stands in for 2D Toolkit's tile map chunk (tk2dRuntime.TileMap.SpriteChunk): the tiles of one partition of a layer, and its mesh.
using System;
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class SpriteChunk
	{
		/// <summary>
		/// Raw tiles, row by row; -1 is no tile.
		/// </summary>
		public int[] spriteIds = new int[0];
		public GameObject gameObject;
		public Mesh mesh;
		public bool Dirty;

		public bool IsEmpty
		{
			get { return Array.TrueForAll(spriteIds, id => id == -1); }
		}
	}
}
