// Stands in for 2D Toolkit's sprite collection (tk2dSpriteCollectionData): its sprite definitions, found by name, and collections made at run time from a texture.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	/// <summary>
	/// The collection's material, its materials by id (tk2dSpriteDefinition.materialId), and the
	/// instances of those that renderers use.
	/// </summary>
	public Material material;
	public Material[] materials = new Material[0];
	public Material[] materialInsts = new Material[0];

	public tk2dSpriteDefinition FirstValidDefinition
	{
		get { return spriteDefinitions.Length > 0 ? spriteDefinitions[0] : null; }
	}

	/// <summary>
	/// The id of the sprite of that name, or -1.
	/// </summary>
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
				return i;
		return -1;
	}

	/// <summary>
	/// A collection, on a new object, whose one sprite ("Unnamed" for a texture without a name)
	/// shows region of texture, anchored at anchor (in pixels from the region's lower left).
	/// </summary>
	public static tk2dSpriteCollectionData CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		var material = new Material(Shader.Find("tk2d/BlendVertexColor"));
		material.mainTexture = texture;

		// One quad, region.width x region.height pixels, scaled to world units by the size given.
		float unit = 2.0f * size.orthoSize / size.targetHeight;
		Vector3 min = new Vector3(-anchor.x * unit, -anchor.y * unit, 0);
		Vector3 max = new Vector3((region.width - anchor.x) * unit, (region.height - anchor.y) * unit, 0);
		var def = new tk2dSpriteDefinition
		{
			name = string.IsNullOrEmpty(texture.name) ? "Unnamed" : texture.name,
			positions = new[] { min, new Vector3(max.x, min.y, 0), new Vector3(min.x, max.y, 0), max },
			uvs = new[]
			{
				new Vector2(region.xMin / texture.width, region.yMin / texture.height),
				new Vector2(region.xMax / texture.width, region.yMin / texture.height),
				new Vector2(region.xMin / texture.width, region.yMax / texture.height),
				new Vector2(region.xMax / texture.width, region.yMax / texture.height)
			},
			indices = new[] { 0, 3, 1, 2, 3, 0 },
			texelSize = new Vector2(unit, unit),
		};
		def.boundsData = new[] { (min + max) * 0.5f, max - min };
		def.untrimmedBoundsData = new[] { (min + max) * 0.5f, max - min };

		var collection = new GameObject("SpriteCollection").AddComponent<tk2dSpriteCollectionData>();
		collection.spriteDefinitions = new[] { def };
		collection.material = material;
		collection.materials = new[] { material };
		collection.materialInsts = new[] { material };
		return collection;
	}
}
