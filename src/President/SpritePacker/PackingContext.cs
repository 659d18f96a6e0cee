/*
 * Packs one sprite texture into atlas slabs over several frames. The parent packer calls Tick
 * repeatedly. The first call creates the Process coroutine and later calls advance it until it
 * ends, which sets isFinished. Process waits a few frames, then handles each divided mesh of the
 * base asset: it takes a slab from the parent's atlases, adding an atlas when none has room, and
 * queues a capture into that slab. It waits for every capture before publishing sprite. The
 * constructor acquires both holders under the "packing" tag, and Finish releases them once packing
 * is complete.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using President.Assets;

namespace President.SpritePacker {
	public class PackingContext {
		public AssetLocation location;
		private AssetHolder m_spriteHolder;
		private AssetHolder m_baseHolder;

		private BuildingMaterialAsset m_materialAsset;
		private BuildingBaseAsset m_baseAsset;
		/// <summary>
		/// Every callback added for this location, including ones from later requests that join
		/// this context. They are invoked when packing completes.
		/// </summary>
		public List<Action<SlabbedSpriteHolder>> callbacks = new List<Action<SlabbedSpriteHolder>>();

		private IEnumerator m_enumerator;

		public PackingContext(SlabPacker parent, AssetLocation location, AssetHolder baseHolder, AssetHolder spriteHolder, Action<SlabbedSpriteHolder> callback) {
			this.parent = parent;
			this.location = location;
			m_baseHolder = baseHolder;
			m_spriteHolder = spriteHolder;
			Add(callback);
			m_baseHolder.Acquire("packing");
			m_spriteHolder.Acquire("packing");

			m_baseAsset = m_baseHolder.asset as BuildingBaseAsset;
			m_materialAsset = m_spriteHolder.asset as BuildingMaterialAsset;
		}

		public SlabPacker parent { get; private set; }
		public SlabbedSpriteHolder sprite { get; private set; }

		/// <summary>
		/// Requests release of the holders acquired in the constructor and nulls both fields.
		/// Because of the null checks, a second call does nothing.
		/// </summary>
		public void Finish() {
			if(m_spriteHolder != null) {
				m_spriteHolder.RequestRelease("packing");
			}
			m_spriteHolder = null;
			if(m_baseHolder != null) {
				m_baseHolder.RequestRelease("packing");
			}
			m_baseHolder = null;
		}

		public void Add(Action<SlabbedSpriteHolder> callback) {
			callbacks.Add(callback);
		}

        static readonly Logger logger = new Logger("president.sprite_packer.packing_context");

		public bool isFinished { get; private set; }

		/// <summary>
		/// The first call only creates the enumerator, and the first MoveNext happens on the next
		/// call. Once MoveNext returns false, isFinished stays true and later calls do nothing.
		/// </summary>
		public void Tick() {
			if (m_enumerator == null && !isFinished) {
				m_enumerator = Process();
			} else if (!isFinished && !m_enumerator.MoveNext()) {
				isFinished = true;
			}
		}

		/// <summary>
		/// Each yield hands control back to Tick, so one step runs per Tick. If the coroutine exits
		/// early, sprite stays null and the completion callbacks receive null.
		/// </summary>
		private IEnumerator Process() {
            if (m_spriteHolder == null || m_spriteHolder.asset == null) {
                logger.Error("null");
                yield break;
            }

			Texture2D sprite = m_materialAsset.texture;

			var frame = Time.frameCount;
			// Waits until the frame count passes frame + 2. For example, starting at frame 100 it
			// loops through frame 102 and resumes at 103.
			while (frame + 2 >= Time.frameCount) {
				yield return 0;
			}

            if (sprite == null) {
                logger.Error("null");
                yield break;
            }

			var slabbedSprite = new SlabbedSpriteHolder(location);
			var slabs = new List<Slab>();

			float width = 0;
			Rect spriteRect = new Rect(0,0, sprite.width, sprite.height);

			int slabCount = 0;

			for (int i = 0; i < m_baseAsset.devidedMeshes.Length; ++i) {
				var mesh = m_baseAsset.devidedMeshes[i];
				var meshRect = mesh.uvRectInSprite;
				// The mesh's UV rect is denormalized against a rect the size of the texture. Its
				// height, rounded up to whole pixels, becomes the slab height requested from the
				// atlases.
				var dMeshRect = spriteRect.Denormalize(meshRect);
				int imageHeight = Mathf.CeilToInt(dMeshRect.height);

				Slab slab = null;
				do {
					// Tries each atlas in order and takes the first slab any of them returns. When
					// none fits, Expand adds an atlas and the search repeats. Expand returns true,
					// so the loop ends only once a slab is found.
					slab = parent.atlases.Select(x=>x.CreateSlab(imageHeight)).Where(x=>x!=null).FirstOrDefault();
				} while (slab == null && parent.Expand());
				slabs.Add(slab);

				// capture
				int slabWidth = Mathf.Min(sprite.width - i*SlabPacker.SlabWidth, SlabPacker.SlabWidth);

				slab.rectInSprite = meshRect;

				++slabCount;

				// slabCount is captured by the lambda, and each finished capture decrements it.
				// This lets the wait below end only after every queued capture has been drawn.
				SlabCapture.Instance.RequestCapture(sprite, slab, () => { slabCount -= 1; });

				slabbedSprite.Add(slab);

				width += slabWidth;

				yield return 0;
			}

			while (slabCount > 0) {
				yield return 0;
			}

			frame = Time.frameCount;
			while (frame + 2 >= Time.frameCount) {
				yield return 0;
			}
            // The sprite is published only here, after all captures and two more frames, so the
            // packer never sees a partially drawn sprite.
            this.sprite = slabbedSprite;
		}
	}
}
