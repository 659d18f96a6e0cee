// Stands in for 2D Toolkit's tile map settings (tk2dTileMapData): tile size, draw order, the layers' settings and the tiles that are prefabs.
using System;
using UnityEngine;
using tk2dRuntime.TileMap;

[Serializable]
public class tk2dTileMapData
{
	/// <summary>
	/// Which corner the tiles are drawn from.
	/// </summary>
	public enum SortMethod
	{
		BottomLeft,
		TopLeft,
		BottomRight,
		TopRight
	}

	public Vector3 tileSize = new Vector3(1, 1, 1);
	public SortMethod sortMethod = SortMethod.TopLeft;
	public bool useSortingLayers;
	public LayerInfo[] Layers = new LayerInfo[0];
	public UnityEngine.Object[] tilePrefabs = new UnityEngine.Object[0];

	public int NumLayers
	{
		get { return Layers.Length; }
	}

	/// <summary>
	/// The shift of every other row; none for square tiles.
	/// </summary>
	public void GetTileOffset(out float x, out float y)
	{
		x = 0.0f;
		y = 0.0f;
	}
}
