using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President
{
	/// <summary>
	/// The records of one master, loaded as a whole into m_values (DefManager sets it and isLoaded
	/// by reflection), found by id or through indexers built from the same list.
	/// </summary>
	public abstract class Def<T> : Def where T : Def
	{
		public static List<T> m_values;

		public static bool isLoaded { get; private set; }

		static readonly object s_lock = new object();
		static List<T> s_indexedValues;
		static Dictionary<int, T> s_byId;
		static Dictionary<Type, Indexer> s_indexers;

		/// <summary>
		/// The id table and the indexers are rebuilt whenever m_values has been replaced.
		/// </summary>
		static void EnsureIndexed()
		{
			var values = m_values;
			if (s_byId != null && ReferenceEquals(values, s_indexedValues))
				return;
			var byId = new Dictionary<int, T>();
			if (values != null)
			{
				foreach (var v in values)
					byId[v.id] = v;
			}
			s_byId = byId;
			s_indexers = new Dictionary<Type, Indexer>();
			s_indexedValues = values;
		}

		public static void Load(List<T> values)
		{
			lock (s_lock)
			{
				m_values = values;
				EnsureIndexed();
			}
			isLoaded = true;
		}

		public static void Unload()
		{
			lock (s_lock)
			{
				m_values = null;
				EnsureIndexed();
			}
			isLoaded = false;
		}

		/// <summary>
		/// Drops the id table and indexers so that they are built again from the loaded values.
		/// </summary>
		public static void Reload()
		{
			lock (s_lock)
			{
				s_indexedValues = null;
				EnsureIndexed();
			}
		}

		public static IEnumerable<T> GetAll()
		{
			return m_values ?? Enumerable.Empty<T>();
		}

		/// <summary>
		/// The one record of a master kept as a single record; a blank one (its defaults) while
		/// none is loaded.
		/// </summary>
		public static T Get()
		{
			return GetAll().FirstOrDefault() ?? (T)Activator.CreateInstance(typeof(T), true);
		}

		public static T Get(int id)
		{
			var ret = SafeGet(id);
			if (ret == null)
				throw new InvalidReferenceException(string.Format("{0} id={1} is not found", typeof(T).Name, id));
			return ret;
		}

		public static T SafeGet(int id)
		{
			lock (s_lock)
			{
				EnsureIndexed();
				T ret;
				s_byId.TryGetValue(id, out ret);
				return ret;
			}
		}

		public static TIndexer Indexer<TIndexer>() where TIndexer : Indexer, new()
		{
			lock (s_lock)
			{
				EnsureIndexed();
				Indexer indexer;
				if (!s_indexers.TryGetValue(typeof(TIndexer), out indexer))
				{
					indexer = new TIndexer();
					indexer.Initialize(GetAll().Cast<object>().ToList());
					s_indexers[typeof(TIndexer)] = indexer;
				}
				return (TIndexer)indexer;
			}
		}

		public Ref Reference { get { return new Ref(this); } }

		/// <summary>
		/// A record referred to by id; serialized as the plain id.
		/// </summary>
		public class Ref : President.Ref
		{
			public Ref()
			{
			}

			public Ref(int id) : base(id)
			{
			}

			public Ref(XorInt id) : base(id)
			{
			}

			public Ref(Def<T> def) : base(def == null ? new XorInt(0) : new XorInt(def.id))
			{
			}

			public T Value { get { return Get(id); } }

			/// <summary>
			/// The def, or null where none has this id.
			/// </summary>
			public T SafeValue { get { return SafeGet(id); } }

			public bool isValid { get { return SafeGet(id) != null; } }

			public override bool Equals(object obj)
			{
				var other = obj as Ref;
				return other != null && other.id == id;
			}

			public override int GetHashCode()
			{
				return id;
			}

			public override string ToString()
			{
				return string.Format("{0}.Ref({1})", typeof(T).Name, id);
			}
		}

		/// <summary>
		/// A reference to a record of the subclass U of this master.
		/// </summary>
		public class Ref<U> : President.Ref where U : T
		{
			public Ref()
			{
			}

			public Ref(int id) : base(id)
			{
			}

			public Ref(XorInt id) : base(id)
			{
			}

			public U Value { get { return (U)Get(id); } }

			public static implicit operator Ref<U>(Ref r)
			{
				return r == null ? null : new Ref<U>(r.id);
			}

			public override bool Equals(object obj)
			{
				var other = obj as Ref<U>;
				return other != null && other.id == id;
			}

			public override int GetHashCode()
			{
				return id;
			}
		}
	}
}
