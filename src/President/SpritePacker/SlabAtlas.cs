/*
 * Owns one render-texture atlas and its material, and divides the width into UnitSize SlabUnit
 * columns. Each column keeps SlabMargin pixels free on both sides. Slab requests go to the columns
 * in order. When every column reports empty, the atlas notifies the packer, which removes it and
 * calls Discard.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.SpritePacker {
	[Serializable]
	public class SlabAtlas {
		public RenderTexture m_texture;
		private List<SlabUnit> m_units = new List<SlabUnit>();

		public SlabAtlas(SlabPacker parent) {
			this.parent = parent;
			for (int i = 0; i < SlabPacker.UnitSize; ++i) {
				// With SlabWidth 100 and margin 2, each step is 104 pixels wide. Unit 0 covers x
				// 2..101 and unit 1 covers 106..205, so each holds exactly SlabWidth pixels.
				m_units.Add(new SlabUnit(this, i * SlabPacker.SlabWidthWithMargin + SlabPacker.SlabMargin, (i + 1) * SlabPacker.SlabWidthWithMargin - 1 - SlabPacker.SlabMargin));
			}

			// The texture is halved per side when the low-quality scale is on, while slab
			// coordinates are still expressed in AtlasSize pixels.
			m_texture = new RenderTexture(SlabPacker.AtlasSize >> actualAtlasSizeOffset, SlabPacker.AtlasSize >> actualAtlasSizeOffset, 0, RenderTextureFormat.ARGB4444);
			m_texture.name = "slab";
			m_texture.Create();
			m_texture.DiscardContents();

			material = new Material(Shader.Find("President/GridSprite"));
			material.mainTexture = m_texture;
		}

		public Material material { get; private set; }
		public RenderTexture texture {
			get {
				return m_texture;
			}
		}

		public SlabPacker parent { get; private set; }

		public static int actualAtlasSizeOffset {
			get {
				return SlabPacker.useLqAtlasScale ? 1 : 0;
			}
		}

		public Slab CreateSlab(int height) {
			return m_units
				.Select(x=>x.CreateSlab(height))
				.Where(x=>x != null)
				.FirstOrDefault();
		}

		/// <summary>
		/// Called by a unit after a release. The atlas is handed back only when all of its units
		/// are empty.
		/// </summary>
		public void OnEmpty(SlabUnit unit) {
			if (m_units.All(x=>x.isEmpty)) {
				parent.OnEmpty(this);
			}
		}
		/// <summary>
		/// Detaches the texture from the material, releases its GPU memory, and has the packer
		/// destroy the object three seconds later.
		/// </summary>
		public void Discard() {
			material.mainTexture = null;
			if (m_texture) {
				m_texture.Release();
				if(SlabPacker.Instance) {
					SlabPacker.Instance.DestroyAfter(m_texture);
				}
				m_texture = null;
			}
		}
	}
}
