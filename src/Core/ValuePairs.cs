/*
 * Defines six immutable generic holders of two values, plus a building-trigger rule interface and
 * an event-kind enum. The holders behave the same way and differ only in member names and ToString
 * labels. Each takes both values in its constructor and exposes them through read-only properties.
 * Equals compares both members with EqualityComparer<T>.Default, and GetHashCode mixes the same
 * two per-member hashes, so equal holders always hash alike. A holder therefore works as a
 * dictionary key or set member as long as the values it wraps keep their own equality stable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using President.Models.Defs;

namespace Core
{
	/// <summary>
	/// Immutable pairing of an item and a component. The class is sealed, so no subclass instance
	/// can pass the exact-type cast in Equals.
	/// </summary>
	internal sealed class ItemComponent<T0, T1>
	{
		[DebuggerHidden]
		public ItemComponent(T0 item, T1 component)
		{
			this._item = item;
			this._component = component;
		}

		public T0 Item
		{
			get
			{
				return this._item;
			}
		}

		public T1 component
		{
			get
			{
				return this._component;
			}
		}

		[DebuggerHidden]
		public override bool Equals(object obj)
		{
			// The as cast gives null for a null argument or any other type, including this class
			// with other type arguments, and in those cases Equals returns false.
			ItemComponent<T0, T1> other = obj as ItemComponent<T0, T1>;
			return other != null && (EqualityComparer<T0>.Default.Equals(this._item, other._item) && EqualityComparer<T1>.Default.Equals(this._component, other._component));
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			// Folds the two member hashes in FNV-1a style, using the 32-bit offset basis written
			// as a signed int and the FNV prime. The arithmetic relies on unchecked int
			// wraparound.
			int hash = ((-2128831035 ^ EqualityComparer<T0>.Default.GetHashCode(this._item)) * 16777619 ^ EqualityComparer<T1>.Default.GetHashCode(this._component)) * 16777619;
			// These shift-add and shift-xor steps scatter the folded bits further. They depend
			// only on the folded value, so two pairs with equal members still get equal hashes.
			hash += hash << 13;
			hash ^= hash >> 7;
			hash += hash << 3;
			hash ^= hash >> 17;
			hash += hash << 5;
			return hash;
		}

		[DebuggerHidden]
		public override string ToString()
		{
			// A null member prints as an empty string rather than throwing. For a value-type
			// member the object cast is never null, so its own ToString is always used.
			return string.Concat(new string[] { "{", " item = ", ((object)this._item == null) ? string.Empty : this._item.ToString(), ", component = ", ((object)this._component == null) ? string.Empty : this._component.ToString(), " }" });
		}

		/// <summary>
		/// Both fields are readonly and set only in the constructor, so the hash a holder reports
		/// never changes over its lifetime.
		/// </summary>
		private readonly T0 _item;

		private readonly T1 _component;
	}
}

namespace Core
{
	/// <summary>
	/// Pairs an assembly value with its type value, with the same value equality, hashing and
	/// null-safe ToString as ItemComponent.
	/// </summary>
	internal sealed class AssemblyEntry<T0, T1>
	{
		[DebuggerHidden]
		public AssemblyEntry(T0 assembly, T1 assemblyType)
		{
			this._assembly = assembly;
			this._assemblyType = assemblyType;
		}

		public T0 assembly
		{
			get
			{
				return this._assembly;
			}
		}

		public T1 assemblyType
		{
			get
			{
				return this._assemblyType;
			}
		}

		[DebuggerHidden]
		public override bool Equals(object obj)
		{
			AssemblyEntry<T0, T1> other = obj as AssemblyEntry<T0, T1>;
			return other != null && (EqualityComparer<T0>.Default.Equals(this._assembly, other._assembly) && EqualityComparer<T1>.Default.Equals(this._assemblyType, other._assemblyType));
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			int hash = ((-2128831035 ^ EqualityComparer<T0>.Default.GetHashCode(this._assembly)) * 16777619 ^ EqualityComparer<T1>.Default.GetHashCode(this._assemblyType)) * 16777619;
			hash += hash << 13;
			hash ^= hash >> 7;
			hash += hash << 3;
			hash ^= hash >> 17;
			hash += hash << 5;
			return hash;
		}

		[DebuggerHidden]
		public override string ToString()
		{
			return string.Concat(new string[] { "{", " assembly = ", ((object)this._assembly == null) ? string.Empty : this._assembly.ToString(), ", assemblyType = ", ((object)this._assemblyType == null) ? string.Empty : this._assemblyType.ToString(), " }" });
		}

		private readonly T0 _assembly;

		private readonly T1 _assemblyType;
	}
}

namespace Core
{
	/// <summary>
	/// Pairs a view model with an index, and ToString labels the first value as vm.
	/// </summary>
	internal sealed class VmIndex<T0, T1>
	{
		[DebuggerHidden]
		public VmIndex(T0 viewModel, T1 index)
		{
			this._viewModel = viewModel;
			this._index = index;
		}

		public T0 ViewModel
		{
			get
			{
				return this._viewModel;
			}
		}

		public T1 index
		{
			get
			{
				return this._index;
			}
		}

		[DebuggerHidden]
		public override bool Equals(object obj)
		{
			VmIndex<T0, T1> other = obj as VmIndex<T0, T1>;
			return other != null && (EqualityComparer<T0>.Default.Equals(this._viewModel, other._viewModel) && EqualityComparer<T1>.Default.Equals(this._index, other._index));
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			int hash = ((-2128831035 ^ EqualityComparer<T0>.Default.GetHashCode(this._viewModel)) * 16777619 ^ EqualityComparer<T1>.Default.GetHashCode(this._index)) * 16777619;
			hash += hash << 13;
			hash ^= hash >> 7;
			hash += hash << 3;
			hash ^= hash >> 17;
			hash += hash << 5;
			return hash;
		}

		[DebuggerHidden]
		public override string ToString()
		{
			return string.Concat(new string[] { "{", " vm = ", ((object)this._viewModel == null) ? string.Empty : this._viewModel.ToString(), ", index = ", ((object)this._index == null) ? string.Empty : this._index.ToString(), " }" });
		}

		private readonly T0 _viewModel;

		private readonly T1 _index;
	}
}

namespace Core
{
	/// <summary>
	/// Pairs an X value with an index, and ToString labels them x and i.
	/// </summary>
	internal sealed class XIndexPair<T0, T1>
	{
		[DebuggerHidden]
		public XIndexPair(T0 x, T1 index)
		{
			this._x = x;
			this._index = index;
		}

		public T0 X
		{
			get
			{
				return this._x;
			}
		}

		public T1 Index
		{
			get
			{
				return this._index;
			}
		}

		[DebuggerHidden]
		public override bool Equals(object obj)
		{
			XIndexPair<T0, T1> other = obj as XIndexPair<T0, T1>;
			return other != null && (EqualityComparer<T0>.Default.Equals(this._x, other._x) && EqualityComparer<T1>.Default.Equals(this._index, other._index));
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			int hash = ((-2128831035 ^ EqualityComparer<T0>.Default.GetHashCode(this._x)) * 16777619 ^ EqualityComparer<T1>.Default.GetHashCode(this._index)) * 16777619;
			hash += hash << 13;
			hash ^= hash >> 7;
			hash += hash << 3;
			hash ^= hash >> 17;
			hash += hash << 5;
			return hash;
		}

		[DebuggerHidden]
		public override string ToString()
		{
			return string.Concat(new string[] { "{", " x = ", ((object)this._x == null) ? string.Empty : this._x.ToString(), ", i = ", ((object)this._index == null) ? string.Empty : this._index.ToString(), " }" });
		}

		private readonly T0 _x;

		private readonly T1 _index;
	}
}

namespace Core
{
	/// <summary>
	/// Pairs a key with an index, and ToString labels the key as b.
	/// </summary>
	internal sealed class IndexedEntry<T0, T1>
	{
		[DebuggerHidden]
		public IndexedEntry(T0 key, T1 index)
		{
			this._key = key;
			this._index = index;
		}

		public T0 Key
		{
			get
			{
				return this._key;
			}
		}

		public T1 index
		{
			get
			{
				return this._index;
			}
		}

		[DebuggerHidden]
		public override bool Equals(object obj)
		{
			IndexedEntry<T0, T1> other = obj as IndexedEntry<T0, T1>;
			return other != null && (EqualityComparer<T0>.Default.Equals(this._key, other._key) && EqualityComparer<T1>.Default.Equals(this._index, other._index));
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			int hash = ((-2128831035 ^ EqualityComparer<T0>.Default.GetHashCode(this._key)) * 16777619 ^ EqualityComparer<T1>.Default.GetHashCode(this._index)) * 16777619;
			hash += hash << 13;
			hash ^= hash >> 7;
			hash += hash << 3;
			hash ^= hash >> 17;
			hash += hash << 5;
			return hash;
		}

		[DebuggerHidden]
		public override string ToString()
		{
			return string.Concat(new string[] { "{", " b = ", ((object)this._key == null) ? string.Empty : this._key.ToString(), ", index = ", ((object)this._index == null) ? string.Empty : this._index.ToString(), " }" });
		}

		private readonly T0 _key;

		private readonly T1 _index;
	}
}

namespace Core
{
	/// <summary>
	/// Implementations decide from a building's parameter definition whether the rule triggers; the
	/// interface fixes only that single check.
	/// </summary>
	internal interface IBuildingTriggerRule
	{
		bool isTrigger(BuildingParameterDef param);
	}
}

namespace Core
{
	/// <summary>
	/// NONE has the value 0, so a default-initialized EventKind means no event.
	/// </summary>
	internal enum EventKind
	{
		NONE,
		BUYOUT_PRICE_CHANGE,
		COLLECT_LOGOUT_COIN_COMMERCE,
		METEORITE,
		MOVE_PRICE_CHANGE
	}
}

namespace Core
{
	/// <summary>
	/// General-purpose holder of two values. Unlike the others, its ToString tests the fields with
	/// != null, which is always true for value types.
	/// </summary>
	internal sealed class Pair<T0, T1>
	{
		[DebuggerHidden]
		public Pair(T0 first, T1 second)
		{
			this._first = first;
			this._second = second;
		}

		public T0 First
		{
			get
			{
				return this._first;
			}
		}

		public T1 Second
		{
			get
			{
				return this._second;
			}
		}

		[DebuggerHidden]
		public override bool Equals(object obj)
		{
			Pair<T0, T1> other = obj as Pair<T0, T1>;
			return other != null && (EqualityComparer<T0>.Default.Equals(this._first, other._first) && EqualityComparer<T1>.Default.Equals(this._second, other._second));
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			int hash = ((-2128831035 ^ EqualityComparer<T0>.Default.GetHashCode(this._first)) * 16777619 ^ EqualityComparer<T1>.Default.GetHashCode(this._second)) * 16777619;
			hash += hash << 13;
			hash ^= hash >> 7;
			hash += hash << 3;
			hash ^= hash >> 17;
			hash += hash << 5;
			return hash;
		}

		[DebuggerHidden]
		public override string ToString()
		{
			return string.Concat(new string[]
			{
				"{",
				" d = ",
				(this._first != null) ? this._first.ToString() : string.Empty,
				", i = ",
				(this._second != null) ? this._second.ToString() : string.Empty,
				" }"
			});
		}

		private readonly T0 _first;

		private readonly T1 _second;
	}
}
