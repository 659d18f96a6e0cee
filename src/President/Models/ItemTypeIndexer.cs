/*
 * Sorts items that pass a filter into one list per item type, without duplicates, and hands out
 * those lists by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class ItemTypeIndexer : IUserItemIndexer {
        private Func<ItemModel, bool> m_cond;
        private Dictionary<ItemDef.TYPE, List<ItemModel>> m_index = new Dictionary<ItemDef.TYPE, List<ItemModel>>();

        public ItemTypeIndexer(Func<ItemModel, bool> cond) {
            this.m_cond = cond;
        }

        public List<ItemModel> this[ItemDef.TYPE type] {
            get {
                List<ItemModel> list = null;
                // Reading an unseen type stores a new empty list, so the caller holds the same
                // list that later Adds fill.
                if (m_index.TryGetValue(type, out list) == false) {
                    List<ItemModel> newList = new List<ItemModel>();
                    m_index[type] = newList;
                    list = newList;
                }
                return list;
            }
        }

        public void Add(ItemModel item) {
            if (m_cond(item)) {
                List<ItemModel> list = null;
                if (m_index.TryGetValue(item.item.type, out list) == false) {
                    list = new List<ItemModel>();
                    m_index[item.item.type] = list;
                }
                // Contains scans the list, so adding the same item twice keeps one copy.
                if (list.Contains(item) == false) {
                    list.Add(item);
                }
            }
        }

        public void Remove(ItemModel item) {
            if (m_cond(item)) {
                // Throws KeyNotFoundException if no list exists for the type, that is, if neither
                // Add nor the indexer has seen that type.
                if (m_index[item.item.type].Contains(item))
                    m_index[item.item.type].Remove(item);
            }
        }

        public void Dispose() {
            m_index.Clear();
            m_index = null;
        }
    }
}
