// Stands in for 2D Toolkit's sprite base (tk2dBaseSprite): keeps the collection, sprite id and name, colour, scale and flip it is given, and draws nothing.
using System;
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor
	{
		LowerLeft,
		LowerCenter,
		LowerRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		UpperLeft,
		UpperCenter,
		UpperRight
	}

	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId;
	[SerializeField] string _spriteName;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	/// <summary>
	/// Raised whenever the sprite shown changes (collection or id).
	/// </summary>
	public event Action<tk2dBaseSprite> SpriteChanged;

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set { collection = value; OnSpriteChanged(); }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set
		{
			_spriteId = value;
			var def = GetCurrentSpriteDef();
			_spriteName = def != null ? def.name : null;
			OnSpriteChanged();
		}
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>
	/// A negative x scale, as 2D Toolkit keeps it.
	/// </summary>
	public bool FlipX
	{
		get { return _scale.x < 0; }
		set { _scale.x = value ? -Mathf.Abs(_scale.x) : Mathf.Abs(_scale.x); }
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return GetCurrentSpriteDef(); }
	}

	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		if (collection == null || collection.spriteDefinitions == null || _spriteId < 0 || _spriteId >= collection.spriteDefinitions.Length)
			return null;
		return collection.spriteDefinitions[_spriteId];
	}

	/// <summary>
	/// Shows the sprite of that name in the current collection; the name is kept even where the
	/// collection (blank art) has no such sprite.
	/// </summary>
	public void SetSprite(string spriteName)
	{
		SetSprite(collection, spriteName);
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		collection = newCollection;
		int id = newCollection != null ? newCollection.GetSpriteIdByName(spriteName) : -1;
		_spriteId = id < 0 ? 0 : id;
		_spriteName = spriteName;
		OnSpriteChanged();
	}

	void OnSpriteChanged()
	{
		if (SpriteChanged != null)
			SpriteChanged(this);
	}
}
