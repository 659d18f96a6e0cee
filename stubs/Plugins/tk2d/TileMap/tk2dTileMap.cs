// Stands in for 2D Toolkit's tile map (tk2dTileMap): its size, partitions, layers, colour channel and sprite collection; the tree's tk2dRuntime.TileMap.RenderMeshBuilder builds meshes from it.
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
	/// Brings the map up to date with the tiles and colours set. Nothing is drawn here, so only the
	/// render data object is made (if there is none).
	/// </summary>
	public void Build()
	{
		if (renderData == null)
			renderData = new GameObject(name + " Render Data");
	}

	/// <summary>
	/// Marks a chunk's mesh as in use; nothing is collected here.
	/// </summary>
	public void TouchMesh(Mesh mesh)
	{
	}
}
