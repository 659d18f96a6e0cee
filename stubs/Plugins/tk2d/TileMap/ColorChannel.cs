// Stands in for 2D Toolkit's tile map colour channel (tk2dRuntime.TileMap.ColorChannel, ColorChunk): a colour at each tile corner, kept per partition.
using System;
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class ColorChunk
	{
		/// <summary>
		/// (divX + 1) x (divY + 1) corner colours, row by row; empty until the channel is created.
		/// </summary>
		public Color32[] colors = new Color32[0];
		public bool Dirty;
	}

	[Serializable]
	public class ColorChannel
	{
		public Color clearColor = Color.white;

		int numColumns, numRows, divX, divY;
		ColorChunk[] chunks;

		public ColorChannel(int width, int height, int divX, int divY)
		{
			this.divX = divX;
			this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			chunks = new ColorChunk[numColumns * numRows];
			for (int i = 0; i < chunks.Length; i++)
				chunks[i] = new ColorChunk();
		}

		public bool IsEmpty
		{
			get { return Array.TrueForAll(chunks, c => c.colors.Length == 0); }
		}

		/// <summary>
		/// Gives every chunk its corner colours, all clearColor.
		/// </summary>
		public void Create()
		{
			foreach (var chunk in chunks)
			{
				chunk.colors = new Color32[(divX + 1) * (divY + 1)];
				for (int i = 0; i < chunk.colors.Length; i++)
					chunk.colors[i] = clearColor;
				chunk.Dirty = true;
			}
		}

		public ColorChunk GetChunk(int x, int y)
		{
			if (x < 0 || y < 0 || x >= numColumns || y >= numRows)
				return null;
			return chunks[y * numColumns + x];
		}

		/// <summary>
		/// Sets the colour at a tile corner, in every chunk whose edge holds that corner.
		/// </summary>
		public void SetColor(int x, int y, Color color)
		{
			int cx = x / divX, cy = y / divY, lx = x % divX, ly = y % divY;
			Set(cx, cy, lx, ly, color);
			if (lx == 0) Set(cx - 1, cy, divX, ly, color);
			if (ly == 0) Set(cx, cy - 1, lx, divY, color);
			if (lx == 0 && ly == 0) Set(cx - 1, cy - 1, divX, divY, color);
		}

		void Set(int cx, int cy, int lx, int ly, Color color)
		{
			var chunk = GetChunk(cx, cy);
			if (chunk == null || chunk.colors.Length == 0)
				return;
			chunk.colors[ly * (divX + 1) + lx] = color;
			chunk.Dirty = true;
		}
	}
}
