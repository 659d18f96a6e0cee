/*
 * Tracks where rectangles of a fixed size can still be placed on the grid. FreeAreaIndexer makes
 * one reference-counted entry per corner cell of a 50 by 50 grid and files it in a
 * PositionMultiMap under the rectangle of its size starting there. Each building Add acquires
 * every entry filed under its cells and Remove releases them; an entry moves between the free and
 * used sets on its first acquire and its last release. CombinedFreeAreaIndexer fans Add and Remove
 * out to one such indexer per shape from 1x1 to 4x4, and can separately build a one-off snapshot
 * of a user's grid cut into free rectangles.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class FreeAreaIndexer : IUserBuildingIndexer {
        private PositionMultiMap<Entry> m_map;
        private HashSet<Entry> m_free;
        private HashSet<Entry> m_used;

        /// <summary>
        /// The live set, not a copy: it changes as buildings are added and removed.
        /// </summary>
        public HashSet<Entry> free {
            get { return m_free; }
        }

        public FreeAreaIndexer(int width, int height) {
            m_free = new HashSet<Entry>();
            m_used = new HashSet<Entry>();
            m_map = new PositionMultiMap<Entry>((e) => new RectArea(e.x, e.y, width, height));
            // Corners run over x and y from 0 to 49 whatever the rectangle size, so a rectangle
            // near the edge can reach past cell 49.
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
                    // An entry reached through several cells of one building is acquired once per
                    // cell. Only the first acquire across all buildings moves it out of free.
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
                    // Mirrors Add cell for cell, so a count returns to zero only when every
                    // building that touched the entry has been removed.
                    bool last = e.Release();
                    if (last) {
                        m_free.Add(e);
                        m_used.Remove(e);
                    }
                }
            }
        }

        /// <summary>
        /// One candidate corner; count holds acquires not yet released.
        /// </summary>
        public class Entry {
            public int x;
            public int y;
            // Size of the free rectangle starting here; zero for a cell that is not free.
            public int width;
            public int height;
            private int count;

            public Vector2 pos { get { return new Vector2(x, y); } }

            // The cell just right of the entry; a cell that is not free steps one cell.
            public Vector2 right { get { return new Vector2(x + Mathf.Max(width, 1), y); } }

            /// <summary>
            /// Returns true only on the step from 0 to 1. For example, two overlapping buildings
            /// give count 2, and removing one leaves the entry used.
            /// </summary>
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
    /// Serves two uses: the parameterless constructor fills the shape indexers, while the user
    /// constructor fills only the cell snapshot read through GetEntry, width and height.
    /// </summary>
    public class CombinedFreeAreaIndexer : IUserBuildingIndexer {
        private Dictionary<string, FreeAreaIndexer> m_indexers = new Dictionary<string, FreeAreaIndexer>();
        private FreeAreaIndexer.Entry[,] m_cells;

        public int width { get; private set; }
        public int height { get; private set; }

        public CombinedFreeAreaIndexer() {
            // Sixteen shapes with keys "1x1" to "4x4"; Get with any other shape throws
            // KeyNotFoundException.
            for (int w = 1; w <= 4; w++) {
                for (int h = 1; h <= 4; h++) {
                    m_indexers[GetKey(w, h)] = new FreeAreaIndexer(w, h);
                }
            }
        }

        /// <summary>
        /// A snapshot of one user's grid, from (0,0) to the far corner of the user's land, cut into
        /// free rectangles: scanning rows from y=0 and cells from x=0, each free cell not yet taken
        /// starts a rectangle that first grows right, then down while its whole row stays free.
        /// A cell off the land or under one of the user's buildings gets an entry of zero size.
        /// </summary>
        public CombinedFreeAreaIndexer(UserModel user) {
            var land = user.area.range;
            // Width and height reach the far corner of the land measured from the origin, so cells
            // left of or above the land are included and come out as zero-size entries.
            width = land.x + land.width;
            height = land.y + land.height;
            m_cells = new FreeAreaIndexer.Entry[width, height];
            var used = new HashSet<Vector2>(Vector2Comparer.comparer);
            foreach (var building in user.buildings.userBuildings[user]) {
                used.UnionWith(building.GetAreaPositions());
            }
            // A cell counts as free only if no rectangle has claimed it yet, it lies on the land,
            // and no building of this user covers it.
            System.Func<int, int, bool> free = (x, y) => m_cells[x, y] == null && land.Contains(new Vector2(x, y)) && !used.Contains(new Vector2(x, y));

            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    // Cells already covered by an earlier rectangle are skipped, so each cell
                    // belongs to exactly one entry.
                    if (m_cells[x, y] != null) continue;
                    var entry = new FreeAreaIndexer.Entry {x = x, y = y};
                    if (free(x, y)) {
                        // Example: a 4 by 2 land with a building on (1,0) gives a 1x2 rectangle at
                        // (0,0), a zero entry at (1,0) and a 2x2 rectangle at (2,0). At (1,1) it
                        // gives only 1x1, because (2,1) is already claimed and no row remains
                        // below.
                        int w = 1, h = 1;
                        while (x + w < width && free(x + w, y)) w++;
                        while (y + h < height && Enumerable.Range(x, w).All(i => free(i, y + h))) h++;
                        entry.width = w;
                        entry.height = h;
                    }
                    // Max with 1 makes a zero-size entry cover its own cell.
                    for (int i = x; i < x + Mathf.Max(entry.width, 1); i++) {
                        for (int j = y; j < y + Mathf.Max(entry.height, 1); j++) {
                            m_cells[i, j] = entry;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The entry that covers pos; off the grid, an entry of zero size at pos.
        /// </summary>
        public void GetEntry(Vector2 pos, out FreeAreaIndexer.Entry entry) {
            // The casts truncate toward zero, so 2.7 reads cell 2.
            int x = (int)pos.x, y = (int)pos.y;
            if (x < 0 || y < 0 || x >= width || y >= height) {
                // Makes a new entry on each call; with width 0 its right steps one cell. An
                // instance from the parameterless constructor has width 0, so every position lands
                // here.
                entry = new FreeAreaIndexer.Entry {x = x, y = y};
                return;
            }
            entry = m_cells[x, y];
        }

        public void Dispose() {
            foreach (var indexer in m_indexers.Values) {
                indexer.Dispose();
            }
            m_indexers.Clear();
            m_indexers = null;
        }

        public HashSet<FreeAreaIndexer.Entry> Get(Vector2 shape) {
            return Get((int)shape.x, (int)shape.y);
        }

        public HashSet<FreeAreaIndexer.Entry> Get(int width, int height) {
            return m_indexers[GetKey(width, height)].free;
        }

        /// <summary>
        /// Each shape indexer updates its own entries. The user constructor leaves m_indexers
        /// empty, so for such an instance this loop does nothing.
        /// </summary>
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
