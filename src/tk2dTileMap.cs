// Stands in for 2D Toolkit's tile map (tk2dTileMap); it sits beside the plug-in's pieces that the tree holds (tk2dTileFlags, tk2dRuntime.TileMap.RenderMeshBuilder), which it builds with.
using UnityEngine;
using tk2dRuntime.TileMap;

public class tk2dTileMap : MonoBehaviour
{
	public tk2dTileMapData data = new tk2dTileMapData();
	public int width = 128;
	public int height = 128;
	public int partitionSizeX = 32;
	public int partitionSizeY = 32;

	[SerializeField] tk2dSpriteCollectionData spriteCollection;
	[SerializeField] Layer[] layers = new Layer[0];

	public Layer[] Layers
	{
		get { return layers; }
	}

	public ColorChannel ColorChannel { get; set; }

	public tk2dSpriteCollectionData SpriteCollectionInst
	{
		get { return spriteCollection; }
	}

	/// <summary>
	/// Rebuilds the meshes of the chunks whose tiles or colours changed.
	/// </summary>
	public void Build()
	{
		RenderMeshBuilder.Build(this, false, false);
		foreach (var layer in layers)
			foreach (var chunk in layer.chunks)
				chunk.Dirty = false;
		if (ColorChannel != null)
			for (int y = 0; ; y++)
			{
				if (ColorChannel.GetChunk(0, y) == null)
					break;
				for (int x = 0; ColorChannel.GetChunk(x, y) != null; x++)
					ColorChannel.GetChunk(x, y).Dirty = false;
			}
	}

	/// <summary>
	/// Marks a chunk's mesh as in use; nothing is collected here.
	/// </summary>
	public void TouchMesh(Mesh mesh)
	{
	}
}
