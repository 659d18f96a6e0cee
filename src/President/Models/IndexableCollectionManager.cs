/*
 * Collection that forwards each add and remove to the indexers a subclass yields from GetIndexers;
 * the base yields none. Modify is for changing an element's indexed fields: it unregisters the
 * element when created and registers it again on Dispose, so the change belongs inside a using
 * block.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    public class IndexableCollectionManager<T> : CollectionManager<T> where T : IHasHash
    {
        public IndexableCollectionManager() : base() {}

        virtual protected IEnumerable<Indexer> GetIndexers()
        {

            yield break;
        }

        override protected void OnAddElement(T element)
        {
            this.Manage(element);
        }

        override protected void OnRemoveElement(T element)
        {
            this.Unmanage(element);
        }

        public void Manage(T element)
        {
            foreach(var idx in this.GetIndexers())
            {
                idx.Add(element);
            }
        }

        public void Unmanage(T element)
        {
            // Unmanageは登録するのとは逆順の処理を実施する
            foreach(var idx in this.GetIndexers().Reverse())
            {
                idx.Remove(element);
            }
        }

        /// <summary>
        /// Unregistration happens immediately in the Modification constructor, not at the first
        /// change.
        /// </summary>
        public Modification Modify(T element)
        {
            return new Modification(this, element);
        }

        public class Modification : IDisposable
        {
            private T m_element;
            private IndexableCollectionManager<T> m_manager;

            public Modification(IndexableCollectionManager<T> manager, T element)
            {
                // 関連のインデックスを解除する
                m_manager = manager;
                m_element = element;
                m_manager.Unmanage(m_element);
            }

            public void Dispose()
            {
                // Disposeでインデックスに登録する
                m_manager.Manage(m_element);
            }

        }

        /// <summary>
        /// Remove receives the element as it was when added, so indexers can find it by the same
        /// keys.
        /// </summary>
        public abstract class Indexer
        {
            public abstract void Add(T add);

            public abstract void Remove(T add);
        }
    }
}
