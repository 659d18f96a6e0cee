/*
 * Shows the current controller's collectable items eight at a time in a paged frame. RefreshPage
 * sorts the item keys, copies the current page's slice into the parallel sprites and counts
 * arrays, and marks the model dirty. Each numbered itemIcon, itemCount and itemEnable property
 * reads one slot of those arrays. GoNextPage advances or wraps the page and Reset returns to page
 * one, and both finish by calling RefreshPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using President.Models.Defs;

namespace President.ViewModels
{
    public class ItemFrameViewModel : ViewModel
    {
        /// <summary>
        /// Number of slots per page; both arrays and the eight numbered property groups assume it
        /// is 8.
        /// </summary>
        public const int FRAME_LENGHT = 8;
        
        public SpriteRepresentation itemIcon1 { get { return sprites[0]; } }
        public SpriteRepresentation itemIcon2 { get { return sprites[1]; } }
        public SpriteRepresentation itemIcon3 { get { return sprites[2]; } }
        public SpriteRepresentation itemIcon4 { get { return sprites[3]; } }
        public SpriteRepresentation itemIcon5 { get { return sprites[4]; } }
        public SpriteRepresentation itemIcon6 { get { return sprites[5]; } }
        public SpriteRepresentation itemIcon7 { get { return sprites[6]; } }
        public SpriteRepresentation itemIcon8 { get { return sprites[7]; } }
        public int itemCount1 { get { return counts[0]; } }
        public int itemCount2 { get { return counts[1]; } }
        public int itemCount3 { get { return counts[2]; } }
        public int itemCount4 { get { return counts[3]; } }
        public int itemCount5 { get { return counts[4]; } }
        public int itemCount6 { get { return counts[5]; } }
        public int itemCount7 { get { return counts[6]; } }
        public int itemCount8 { get { return counts[7]; } }

        public SpriteRepresentation[] sprites = new SpriteRepresentation[FRAME_LENGHT];
        public int[] counts = new int[FRAME_LENGHT]; 

        /// <summary>
        /// A slot counts as enabled only when its sprite is set, and RefreshPage nulls every slot
        /// past the last item.
        /// </summary>
        public bool itemEnable1 { get { return sprites[0] != null; } }
        public bool itemEnable2 { get { return sprites[1] != null; } }
        public bool itemEnable3 { get { return sprites[2] != null; } }
        public bool itemEnable4 { get { return sprites[3] != null; } }
        public bool itemEnable5 { get { return sprites[4] != null; } }
        public bool itemEnable6 { get { return sprites[5] != null; } }
        public bool itemEnable7 { get { return sprites[6] != null; } }
        public bool itemEnable8 { get { return sprites[7] != null; } }

        /// <summary>
        /// Cached item total, updated by GoNextPage and RefreshPage; multiplePages reads only this
        /// cache, so it stays false until one of them runs.
        /// </summary>
        int m_itemCount;
        /// <summary>
        /// One-based page number.
        /// </summary>
        int m_currentPage = 1;
        public bool multiplePages
        {
            get 
            { 
                return m_itemCount > FRAME_LENGHT; 
            }
        }

        #region methods
        public void GoNextPage()
        {
            Debug.Log("Go next page.");

            m_itemCount = AttackerController.Current.collectableItems.Count();
            // The page advances only when items remain past it. With 17 items on page 2 (limit 16)
            // it moves to page 3; with 16 items it wraps to page 1.
            if (m_itemCount > m_currentPage * FRAME_LENGHT)
            {
                m_currentPage++;
            }
            else
            {
                m_currentPage = 1;
            }

            Debug.Log("Page set to: " + m_currentPage.ToString());

            RefreshPage();
        }

        public void Reset()
        {
            m_currentPage = 1;
            RefreshPage();
        }

        public void RefreshPage()
        {
            m_itemCount = AttackerController.Current.collectableItems.Count();

            // Keys are sorted so every page shows the same order whatever the dictionary order is.
            var items = new List<int>(AttackerController.Current.collectableItems.Keys.ToList());
            items.Sort();
            Debug.Log("Refreshing page...");

            // Index of the page's first item; page 3 starts at 16.
            int idx = (m_currentPage - 1) * FRAME_LENGHT;
            for (int i = 0; i < FRAME_LENGHT; i++)
            {
                // Slots past the last item are cleared so entries from a fuller page do not
                // remain.
                if (idx >= m_itemCount)
                {
                    sprites[i] = null;
                    counts[i] = 0;

                    Debug.Log("set to null");
                }
                else
                {
                    AttackerController.CollectableItem item = AttackerController.Current.collectableItems[items[idx]];
                    sprites[i] = item.icon;
                    counts[i] = item.count;

                    Debug.Log("set to icon");
                }
                idx++;
            }

            SetDirty();
        }
        #endregion
    }
}
