/*
 * Keeps a list of the items that pass the filter given at construction, in the order they were
 * added.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class ItemIndexer : IUserItemIndexer {
        private Func<ItemModel, bool> m_cond;
        private List<ItemModel> m_items = new List<ItemModel>();

        public ItemIndexer(Func<ItemModel, bool> cond) {
            this.m_cond = cond;
        }

        /// <summary>
        /// These are explicit implementations, so Add and Remove are reachable only through an
        /// IUserItemIndexer reference.
        /// </summary>
        void IUserItemIndexer.Add(ItemModel item) {
            if (m_cond(item))
                m_items.Add(item);
        }

        void IUserItemIndexer.Remove(ItemModel item) {
            // The filter is checked again, so an item whose filter result changed since Add stays
            // in the list.
            if (m_cond(item))
                m_items.Remove(item);
        }

        void IUserItemIndexer.Dispose() {
        }

        /// <summary>
        /// Returns the live list itself.
        /// </summary>
        public List<ItemModel> GetAll() {
            return m_items;
        }
    }
}
