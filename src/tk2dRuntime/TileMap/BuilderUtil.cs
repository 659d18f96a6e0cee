// Stands in for 2D Toolkit's tile map build helpers (tk2dRuntime.TileMap.BuilderUtil): raw tile values, draw order and tile flips.
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	public static class BuilderUtil
	{
		/// <summary>
		/// The sprite id in a raw tile (its low 24 bits), or -1 for no tile.
		/// </summary>
		public static int GetTileFromRawTile(int rawTile)
		{
			if (rawTile == -1)
				return -1;
			return rawTile & 0x00FFFFFF;
		}

		public static bool IsRawTileFlagSet(int rawTile, tk2dTileFlags flag)
		{
			if (rawTile == -1)
				return false;
			return (rawTile & (int)flag) != 0;
		}

		/// <summary>
		/// The loops over a chunk's columns and rows that draw from the corner the sort method names.
		/// </summary>
		public static void GetLoopOrder(tk2dTileMapData.SortMethod sortMethod, int w, int h, out int x0, out int x1, out int dx, out int y0, out int y1, out int dy)
		{
			bool right = sortMethod == tk2dTileMapData.SortMethod.BottomRight || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			bool top = sortMethod == tk2dTileMapData.SortMethod.TopLeft || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			x0 = right ? w - 1 : 0;
			x1 = right ? -1 : w;
			dx = right ? -1 : 1;
			y0 = top ? h - 1 : 0;
			y1 = top ? -1 : h;
			dy = top ? -1 : 1;
		}

		/// <summary>
		/// A sprite vertex flipped and turned about the centre of the sprite's untrimmed bounds.
		/// </summary>
		public static Vector3 ApplySpriteVertexTileFlags(tk2dTileMap tileMap, tk2dSpriteDefinition spriteDef, Vector3 pos, bool flipH, bool flipV, bool rot90)
		{
			Vector3 centre = spriteDef.untrimmedBoundsData[0];
			Vector3 p = pos - centre;
			if (flipH) p.x = -p.x;
			if (flipV) p.y = -p.y;
			if (rot90) p = new Vector3(-p.y, p.x, p.z);
			return p + centre;
		}
	}
}
