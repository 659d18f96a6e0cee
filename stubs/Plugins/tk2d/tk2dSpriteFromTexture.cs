// Stands in for 2D Toolkit's sprite-from-texture component (tk2dSpriteFromTexture): shows a whole texture as the sprite of its object.
using UnityEngine;

public class tk2dSpriteFromTexture : MonoBehaviour
{
	tk2dSpriteCollectionData m_collection;

	/// <summary>
	/// Makes a collection of the whole texture, anchored as given, and shows it on this object's
	/// sprite (one is added if there is none).
	/// </summary>
	public void Create(tk2dSpriteCollectionSize spriteCollectionSize, Texture texture, tk2dBaseSprite.Anchor anchor)
	{
		int column = (int)anchor % 3, row = (int)anchor / 3;
		var pivot = new Vector2(texture.width * column / 2.0f, texture.height * row / 2.0f);
		m_collection = tk2dSpriteCollectionData.CreateFromTexture(texture, spriteCollectionSize, new Rect(0, 0, texture.width, texture.height), pivot);

		var sprite = GetComponent<tk2dBaseSprite>();
		if (sprite == null)
			sprite = gameObject.AddComponent<tk2dSprite>();
		sprite.SetSprite(m_collection, m_collection.spriteDefinitions[0].name);
	}
}
