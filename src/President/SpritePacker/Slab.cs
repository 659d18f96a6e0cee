/*
 * Represents a vertical band of rows from..to, both inclusive, inside one SlabUnit column. The
 * unit supplies the horizontal extent and the atlas supplies the texture and material. A slab
 * counts as free while it has no user. Units split slabs with Devide and merge them back when
 * Release passes the slab to its unit.
 */
using UnityEngine;
using System.Linq;

namespace President.SpritePacker {
	public class Slab {
		private Rect? m_rect;

		public Slab(SlabUnit parent, int from, int to) {
			this.parent = parent;
			this.from = from;
			this.to = to;
		}

		public Rect rectInSprite;

		public Material material {
			get {
				return parent.material;
			}
		}

		public Rect atlasRectInPixel {
			get {
				return new Rect(parent.from, from, parent.to - parent.from, to-from);
			}
		}

		public Rect rect {
			get {
				// Computed once and cached, because parent, from and to are fixed after
				// construction.
				if(m_rect.HasValue == false) {
					m_rect = GetRect();
				}
				return m_rect.Value;
			}
		}

		private Rect GetRect() {
			var refRect = new Rect(0,0,1,1);
			// Converts the column and row pixels to 0..1 atlas coordinates, then flips the result
			// vertically within the unit rect.
			var rect = new Rect(
				(float)parent.from/(float)SlabPacker.AtlasSize, 
				(float)from/(float)SlabPacker.AtlasSize, 
				(float)(parent.to-parent.from) / (float)SlabPacker.AtlasSize, 
				(float)(to-from) / (float)SlabPacker.AtlasSize
			);
            
            return refRect.VFlip(rect);
		}

		public SlabUnit parent { get; private set; }
		public int from { get; private set; }
		public int to { get; private set; }

		public SlabbedSpriteHolder user { get; private set; }

		public RenderTexture atlas {
			get {
				return parent.parent.texture;
			}
		}

		/// <summary>
		/// Inclusive count of rows. For example, from 0 to 2047 gives 2048.
		/// </summary>
		public int size {
			get {
				return to-from+1;
			}
		}

		public bool isEmpty {
			get {
				return user == null;
			}
		}

		public STuple<Slab, Slab> Devide(int height) {
			// Splits into a top part of exactly height rows and a remainder. For example, [0,2047]
			// with height 30 gives [0,29] and [30,2047]. Neither new slab has a user.
			return  STuple.Create(new Slab(parent, from, from + height - 1), new Slab(parent, from + height, to));
		}

		public void Acquire(SlabbedSpriteHolder holder) {
			user = holder;
		}

		public void Release() {
			parent.ReleaseSlab(this);
		}
	}
}
