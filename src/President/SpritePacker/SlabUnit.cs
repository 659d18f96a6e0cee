/*
 * Manages one column of an atlas as an ordered linked list of slabs. Together they cover rows 0 to
 * AtlasSize-1 without gaps, and each is either used or free. CreateSlab does first-fit allocation
 * and splits the first free slab that is large enough. ReleaseSlab merges the released range with
 * free neighbours. When a single free slab remains, the unit notifies its atlas.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace President.SpritePacker {
	public class SlabUnit {
		LinkedList<Slab> m_slabs = new LinkedList<Slab>();

		public SlabUnit(SlabAtlas parent, int from, int to) {
			this.parent = parent;
			this.from = from;
			this.to = to;
			m_slabs.AddLast(new Slab(this, 0, SlabPacker.AtlasSize-1));
		}

		public Material material {
			get {
				return parent.material;
			}
		}

		public int from { get; private set; }
		public int to { get; private set; }
		public int size {
			get {
				return to-from+1;
			}
		}

		public int count {
			get {
				return m_slabs.Count;
			}
		}

		public SlabAtlas parent { get; private set; }

		public bool isEmpty {
			get {
				// Empty means the whole column has merged back into one free slab.
				return m_slabs.Count == 1 && m_slabs.First().isEmpty;
			}
		}

		/// <summary>
		/// The returned slab stays free until a holder's Add sets its user. It returns null when no
		/// free slab has at least height rows.
		/// </summary>
		public Slab CreateSlab(int height) {
			for(var node = m_slabs.First; node != null; node = node.Next) {
				var entry = node.Value;

				if (entry.isEmpty == false || entry.size < height) {
					continue;
				}

				if (entry.size == height) {
					return entry;
				}

				// For example, free [0,2047] with height 30 becomes [0,29] followed by [30,2047].
				// Inserting second and then first after the node keeps the list in row order.
				var ns = entry.Devide(height);
				m_slabs.AddAfter(node, ns.second);
				m_slabs.AddAfter(node, ns.first);
				m_slabs.Remove(node);
				return ns.first;
			}
			return null;
		}

		public void ReleaseSlab(Slab slab) {
			int from = slab.from;
			int to = slab.to;
			
			var node = m_slabs.Find(slab);
			// Absorbs free neighbours on each side. For example, free [0,29], released [30,59] and
			// free [60,2047] merge into [0,2047].
			if (node.Previous != null && node.Previous.Value.isEmpty) {
				from = node.Previous.Value.from;
				m_slabs.Remove(node.Previous);
			}
			if (node.Next != null && node.Next.Value.isEmpty) {
				to = node.Next.Value.to;
				m_slabs.Remove(node.Next);
			}
			// The replacement slab has no user, so it counts as free.
			m_slabs.AddAfter(node, new Slab(this, from, to));
			m_slabs.Remove(node);

			if (isEmpty) {
				parent.OnEmpty(this);
			}
		}
	}
}
