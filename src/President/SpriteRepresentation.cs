/*
 * A pair of names that fixes a texture's asset location. Load asks AssetLoader for that location.
 * Apply takes the holder that the Load callback received, builds a one-sprite tk2d collection from
 * the texture and sets it on the target. Equality, hashing and ToString all use the same two
 * names, which are fixed at construction.
 */
using System;
using UnityEngine;

namespace President
{
	/// <summary>
	/// A sprite named by its collection (the texture bundle's directory) and its name. Its texture
	/// is loaded from the collection's bundle and shown on a tk2dSprite. Two representations are
	/// equal when both names are.
	/// </summary>
	public class SpriteRepresentation : IEquatable<SpriteRepresentation>
	{
		public SpriteRepresentation(string collection, string sprite)
		{
			this.collection = collection;
			this.sprite = sprite;
		}

		public string collection { get; private set; }

		public string sprite { get; private set; }

		public AssetLocation location
		{
			// This is rebuilt on every read, so it always matches both names.
			get { return AssetLocation.TextureBundle(collection, sprite); }
		}

		/// <summary>
		/// Each factory only fixes the collection, so Item("x") equals new
		/// SpriteRepresentation("Item", "x").
		/// </summary>
		public static SpriteRepresentation UI(string sprite) { return new SpriteRepresentation("UI", sprite); }

		public static SpriteRepresentation Common(string sprite) { return new SpriteRepresentation("Common", sprite); }

		public static SpriteRepresentation Item(string sprite) { return new SpriteRepresentation("Item", sprite); }

		public static SpriteRepresentation Rate(string sprite) { return new SpriteRepresentation("Rate", sprite); }

		public static SpriteRepresentation Building(string sprite) { return new SpriteRepresentation("Building", sprite); }

		public static SpriteRepresentation Language(string sprite) { return new SpriteRepresentation("Language", sprite); }

		public static SpriteRepresentation PvPLanguage(string sprite) { return new SpriteRepresentation("PvPLanguage", sprite); }

		public static SpriteRepresentation Logo(string sprite) { return new SpriteRepresentation("Logo", sprite); }

		public static SpriteRepresentation PassiveSkillIcon(string sprite) { return new SpriteRepresentation("PassiveSkillIcon", sprite); }

		public static SpriteRepresentation Specialist(string sprite) { return new SpriteRepresentation("Specialist", sprite); }

		public static SpriteRepresentation SpecialistFull(string sprite) { return new SpriteRepresentation("SpecialistFull", sprite); }

		/// <summary>
		/// Loads the texture's bundle; callback gets its holder.
		/// </summary>
		public void Load(Action<AssetHolder> callback)
		{
			SingletonBehaviour<AssetLoader>.Instance.LoadAsset(location, callback);
		}

		/// <summary>
		/// Shows the loaded texture, whole, on the sprite.
		/// </summary>
		public void Apply(AssetHolder holder, tk2dSprite target, bool monochrome)
		{
			var texture = holder.asset as Texture2D;
			// A holder whose asset is not a Texture2D leaves the target untouched.
			if (texture == null)
			{
				return;
			}
			// The whole texture becomes one sprite anchored at its centre: a 128x64 texture gets
			// rect (0,0,128,64) and anchor (64,32).
			var data = tk2dSpriteCollectionData.CreateFromTexture(texture,
				tk2dSpriteCollectionSize.Default(),
				new Rect(0, 0, texture.width, texture.height),
				new Vector2(texture.width / 2f, texture.height / 2f));
			data.material.shader = Shader.Find(monochrome ? "President/GUISpriteMonochrome" : "President/GUISprite");
			// The sprite is named after the texture, or "Unnamed" when the texture name is null or
			// empty.
			target.SetSprite(data, string.IsNullOrEmpty(texture.name) ? "Unnamed" : texture.name);
		}

		public bool Equals(SpriteRepresentation other)
		{
			return other != null && other.collection == collection && other.sprite == sprite;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as SpriteRepresentation);
		}

		public override int GetHashCode()
		{
			// Null parts hash as empty strings. The XOR makes ("a","b") and ("b","a") hash alike
			// even though they are unequal.
			return (collection ?? string.Empty).GetHashCode() ^ (sprite ?? string.Empty).GetHashCode();
		}

		public override string ToString()
		{
			return collection + "/" + sprite;
		}
	}
}
