// Stands in for 2D Toolkit's tile map layer (tk2dRuntime.TileMap.Layer): its chunks, in rows and columns of partitions.
using System;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class Layer
	{
		public int numColumns;
		public int numRows;
		public int divX;
		public int divY;
		public SpriteChunk[] chunks = new SpriteChunk[0];

		public bool IsEmpty
		{
			get { return Array.TrueForAll(chunks, c => c.IsEmpty); }
		}

		public SpriteChunk GetChunk(int x, int y)
		{
			return chunks[y * numColumns + x];
		}
	}
}
