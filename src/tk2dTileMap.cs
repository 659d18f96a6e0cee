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

	/// <summary>
	/// The object that holds the chunks' meshes; Build makes one if there is none.
	/// </summary>
	public GameObject renderData;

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
	/// Rebuilds the meshes of the chunks whose tiles or colours changed, under the render data object
	/// (made if there is none).
	/// </summary>
	public void Build()
	{
		if (renderData == null)
			renderData = new GameObject(name + " Render Data");
		RenderMeshBuilder.Build(this, false, false);
		foreach (var layer in layers)
			for (int y = 0; y < layer.numRows; ++y)
				for (int x = 0; x < layer.numColumns; ++x)
				{
					layer.GetChunk(x, y).Dirty = false;
					var colorChunk = ColorChannel != null ? ColorChannel.GetChunk(x, y) : null;
					if (colorChunk != null)
						colorChunk.Dirty = false;
				}
	}

	/// <summary>
	/// Marks a chunk's mesh as in use; nothing is collected here.
	/// </summary>
	public void TouchMesh(Mesh mesh)
	{
	}
}
