/*
 * Holds a reference-counted set of slabs that together form one packed sprite. The constructor
 * taking a location starts the count at 1. When Release brings the count to zero, every slab goes
 * back to its unit and the packer's cache entry for the location is removed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.SpritePacker {
	public class SlabbedSpriteHolder {
		int m_refCount;
		List<Slab> m_slabs = new List<Slab>();

		public SlabbedSpriteHolder() {
		}

		public SlabbedSpriteHolder(AssetLocation location) {
			this.location = location;
			m_refCount = 1;
		}

		public List<Slab> slabs {
			get {
				return m_slabs;
			}
		}

		public AssetLocation location { get; private set; }

		public void Add(Slab slab) {
			m_slabs.Add(slab);
			// Marks the slab as used by this holder, so units no longer hand it out.
			slab.Acquire(this);
		}

		public void Acquire() {
			m_refCount++;
		}

		public void Release() {
			m_refCount--;

			if (m_refCount == 0) {
				foreach(var slab in m_slabs) {
					slab.Release();
				}
				SlabPacker.Instance.Remove(location);
			}
		}
	}
}
