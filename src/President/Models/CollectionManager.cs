/*
 * Keeps a list of hash-identified elements alongside a dictionary keyed by each element's hash, so
 * lookups by hash need no scan of the list. Add, Remove, Replace and Deserialize each update both
 * structures and call the virtual OnAddElement or OnRemoveElement hooks, which subclasses override
 * to keep their own indexes. The list keeps insertion order for enumeration and serialization,
 * while the dictionary holds one element per hash. The nested Ref type stores only a hash string
 * and resolves it against a manager on demand.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace President.Models
{
    public class CollectionManager<T> : CollectionManager, IEnumerable, IEnumerable<T>, IObjSerializable, IObjDeserializable, IGetObjectByHash where T : IHasHash
    {
        // 要素
        [Describe("要素")] protected List<T> m_elements;

        // Hash Index
        private Dictionary<string, object> m_hashIndex = new Dictionary<string, object>();

        public CollectionManager() : base()
        {
            m_elements = new List<T>();
        }

        #region IObjSerializable, IObjDeserializable impl
        object IObjSerializable.Serialize(SerializationContext ctx)
        {
            return ObjSerializer.Serialize(this.elements, null);
        }

        void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
        {
            // Replaces the whole list and rebuilds the index, so no hashes from earlier adds remain.
            m_elements = ObjSerializer.Deserialize<List<T>>(o, ctx);

            // A non-empty list gets a fresh dictionary presized to its count; an empty one only
            // clears the dictionary already held.
            if (m_elements.Count > 0)
            {
                // 要素数分のハッシュテーブルを作成（クエリ高速化のため）
                m_hashIndex = new Dictionary<string, object>(m_elements.Count);
            }
            else
            {
                m_hashIndex.Clear();
            }
            // OnAddElement runs for every loaded element, so subclass indexes are filled the same
            // way as through Add.
            foreach (var element in this.elements)
            {
                AddIndex(element);
                OnAddElement(element);
            }
        }
        #endregion
        #region IEnumerable impl
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return m_elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_elements.GetEnumerator();
        }
        #endregion

        #region props
        protected IEnumerable<T> elements
        {
            get
            {
                return this.m_elements;
            }
        }
        #endregion

        #region override props
        override public int count
        {
            get
            {
                return m_elements.Count;
            }
        }
        #endregion

        public static Type GetSelfType()
        {
            return typeof(CollectionManager<T>);
        }

        #region public members
        public void Add(T val)
        {
            m_elements.Add(val);

            AddIndex(val);

            OnAddElement(val);
        }

        virtual protected void OnAddElement(T element) { }

        public bool Contains(string hash)
        {
            return m_hashIndex.ContainsKey(hash);
        }

        /// <summary>
        /// The element is located by hash, so val may be a different object with the same hash;
        /// null or an unknown hash does nothing. The hook receives val rather than the stored
        /// instance and runs while the element is still indexed and listed, and the list removal
        /// uses the indexed instance.
        /// </summary>
        public void Remove(T val)
        {
            if (val == null) return;
            if (!m_hashIndex.ContainsKey(val.hash)) return;
            var stored = (T)m_hashIndex[val.hash];

            OnRemoveElement(val);

            RemoveIndex(val);
            m_elements.Remove(stored);
        }

        /// <summary>
        /// The first element whose hash matches removeVal is overwritten in place, keeping its list
        /// position; with no match nothing changes. The index drops removeVal's hash before adding
        /// addVal's, so a replacement with the same hash stays indexed.
        /// </summary>
        public void Replace(T removeVal, T addVal)
        {
            var index = m_elements.FindIndex(x => x.hash == removeVal.hash);
            if (index < 0)
            {
                return;
            }

            OnRemoveElement(removeVal);

            RemoveIndex(removeVal);
            AddIndex(addVal);

            m_elements[index] = addVal;

            OnAddElement(addVal);
        }

        /// <summary>
        /// No OnRemoveElement call is made here, so subclass indexes keep whatever they held.
        /// </summary>
        public void Clear()
        {
            m_elements.Clear();
            m_hashIndex.Clear();
        }

        virtual protected void OnRemoveElement(T element) { }

        /// <summary>
        /// For an unknown hash the lookup yields null, which casts to null when T is a reference
        /// type.
        /// </summary>
        public T GetByHash(string hash)
        {
            return (T)GetObjectByHash(hash);
        }

        public object GetObjectByHash(string hash)
        {
            object val = null;
            m_hashIndex.TryGetValue(hash, out val);
            return val;
        }
        #endregion

        /// <summary>
        /// Assignment through the indexer overwrites an existing entry for the same hash instead of
        /// throwing.
        /// </summary>
        protected void AddIndex(T val)
        {
            m_hashIndex[val.hash] = val;
        }

        private void RemoveIndex(T val)
        {
            m_hashIndex.Remove(val.hash);
        }

        #region 外部参照用クラス
        /// <summary>
        /// Serializes as its hash string alone and holds no element, so each lookup goes through a
        /// manager and reflects that manager's current contents.
        /// </summary>
        public class Ref : IObjSerializable, IObjDeserializable, IHasHash, IHashSettable
        {
            /// <summary>
            /// Shared instance whose hash is null, so its isValid is false.
            /// </summary>
            public static readonly CollectionManager<T>.Ref empty = new CollectionManager<T>.Ref();

            protected string m_hash;

            public Ref(){}

            public Ref(string hash)
            {
                m_hash = hash;
            }

            /// <summary>
            /// A null object gives an empty hash, which isValid treats as invalid just like null.
            /// </summary>
            public Ref(T obj)
            {
                if (obj == null)
                {
                    m_hash = string.Empty;
                }
                else
                {
                    m_hash = obj.hash;
                }
            }

            void IHashSettable.SetHash(string hash)
            {
                m_hash = hash;
            }

            public string hash { get { return m_hash; } }

            public static Type GetElementType()
            {
                return typeof(T);
            }

            public object GetObject(IGetObjectByHash manager)
            {
                return manager.GetObjectByHash(this.hash);
            }

            public T GetValue(CollectionManager<T> manager)
            {
                return manager.GetByHash(this.hash);
            }

            public bool isValid
            {
                get
                {
                    return !String.IsNullOrEmpty(this.hash);
                }
            }

            #region IObjSerializable, IObjDeserializable impl
            public virtual object Serialize(SerializationContext ctx)
            {
                return m_hash;
            }

            /// <summary>
            /// A null payload keeps the current hash; a payload that is not a string sets it to
            /// null through the as cast.
            /// </summary>
            public virtual void Deserialize(SerializationContext ctx, object o)
            {
                if (o == null) return;
                m_hash = o as string;
            }
            #endregion

            #region Object override
            public override string ToString()
            {
                return String.Format("{0}( {1} )", GetType(), this.hash);
            }
            #endregion

            /// <summary>
            /// Reports string as the schema, matching the plain hash that Serialize returns.
            /// </summary>
            public static object GetSchema()
            {
                return typeof(string);
            }
        }
        #endregion
    }
}
