using System.Collections.Generic;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    /// <summary>
    /// Tracks which top-left spots on a fixed 50x50 grid can still take a footprint of width by
    /// height. A spot is free only while no building cell overlaps its rectangle.
    /// </summary>
    public class FreeAreaIndexer : IUserBuildingIndexer {
        private PositionMultiMap<Entry> m_map;
        private HashSet<Entry> m_free;
        private HashSet<Entry> m_used;

        public HashSet<Entry> free {
            get { return m_free; }
        }

        public FreeAreaIndexer(int width, int height) {
            m_free = new HashSet<Entry>();
            m_used = new HashSet<Entry>();
            // Each entry is indexed under every cell of its rectangle, so one building cell
            // reaches every entry whose footprint would cover it.
            m_map = new PositionMultiMap<Entry>((e) => new RectArea(e.x, e.y, width, height));
            for (int x = 0; x < 50; x++) {
                for (int y = 0; y < 50; y++) {
                    Entry e = new Entry {x = x, y = y};
                    m_map.Mark(e);
                    m_free.Add(e);
                }
            }
        }

        public void Dispose() {
            m_used.Clear();
            m_map = null;
            m_free.Clear();
            m_used = null;
            m_free = null;
        }

        public void Add(BuildingModel building) {
            foreach (var pos in building.GetAreaPositions()) {
                foreach (Entry e in m_map.Get(pos)) {
                    // Only the first overlapping cell moves the entry to used. Later overlaps just
                    // raise its count.
                    bool first = e.Acquire();
                    if (first) {
                        m_used.Add(e);
                        m_free.Remove(e);
                    }
                }
            }
        }

        public void Remove(BuildingModel building) {
            foreach (var pos in building.GetAreaPositions()) {
                foreach (Entry e in m_map.Get(pos)) {
                    // An entry returns to free only when its last overlapping cell is released, so
                    // two overlapping buildings keep it used until both are removed.
                    bool last = e.Release();
                    if (last) {
                        m_free.Add(e);
                        m_used.Remove(e);
                    }
                }
            }
        }

        /// <summary>
        /// count is the number of building cells currently over this spot.
        /// </summary>
        public class Entry {
            public int x;
            public int y;
            private int count;

            public bool Acquire() {
                count++;
                return count == 1;
            }

            public bool Release() {
                count--;
                return count == 0;
            }
        }
    }

    /// <summary>
    /// Holds one FreeAreaIndexer per footprint from 1x1 to 4x4, keyed as "2x3" and so on. Every
    /// building is fed to all sixteen.
    /// </summary>
    public class CombinedFreeAreaIndexer : IUserBuildingIndexer {
        private Dictionary<string, FreeAreaIndexer> m_indexers = new Dictionary<string, FreeAreaIndexer>();

        public CombinedFreeAreaIndexer() {
            for (int w = 1; w <= 4; w++) {
                for (int h = 1; h <= 4; h++) {
                    m_indexers[GetKey(w, h)] = new FreeAreaIndexer(w, h);
                }
            }
        }

        public void Dispose() {
            foreach (var indexer in m_indexers.Values) {
                indexer.Dispose();
            }
            m_indexers.Clear();
            m_indexers = null;
        }

        /// <summary>
        /// Components are truncated to int. A size outside 1 to 4 has no key, and the lookup
        /// throws.
        /// </summary>
        public HashSet<FreeAreaIndexer.Entry> Get(Vector2 shape) {
            return Get((int)shape.x, (int)shape.y);
        }

        public HashSet<FreeAreaIndexer.Entry> Get(int width, int height) {
            // Returns the live set, which changes as buildings are added and removed.
            return m_indexers[GetKey(width, height)].free;
        }

        public void Add(BuildingModel building) {
            foreach (var indexer in m_indexers.Values) {
                indexer.Add(building);
            }
        }

        public void Remove(BuildingModel building) {
            foreach (var indexer in m_indexers.Values) {
                indexer.Remove(building);
            }
        }

        private string GetKey(int width, int height) {
            return string.Format("{0}x{1}", width, height);
        }
    }
}
