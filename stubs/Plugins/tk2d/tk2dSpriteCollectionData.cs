// Stands in for 2D Toolkit's sprite collection (tk2dSpriteCollectionData): its sprite definitions, found by name.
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
}
