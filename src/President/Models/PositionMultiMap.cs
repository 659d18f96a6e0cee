using System.Collections.Generic;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// Like PositionMap, but a cell holds every object whose area covers it: Mark adds the object to
	/// each cell of retriever(obj), Unmark takes it out of them again. Cells are keyed by the
	/// truncated grid position, as PositionMap does.
	/// </summary>
	public class PositionMultiMap<T> : PositionMapBase<T>
	{
		private static readonly List<T> s_empty = new List<T>();

		private Dictionary<long, List<T>> m_cells = new Dictionary<long, List<T>>();

		public PositionMultiMap(System.Func<T, IArea> retriever) : base(retriever)
		{
		}

		static long Key(int x, int y)
		{
			return ((long)x << 32) | (uint)y;
		}

		static long Key(Vector2 pos)
		{
			return Key((int)pos.x, (int)pos.y);
		}

		public override void Mark(T obj)
		{
			foreach (var pos in retriever(obj))
			{
				List<T> list;
				var key = Key(pos);
				if (!m_cells.TryGetValue(key, out list))
				{
					list = new List<T>();
					m_cells[key] = list;
				}
				list.Add(obj);
			}
		}

		public override void Unmark(T obj)
		{
			foreach (var pos in retriever(obj))
			{
				List<T> list;
				var key = Key(pos);
				if (m_cells.TryGetValue(key, out list))
				{
					list.Remove(obj);
					if (list.Count == 0)
					{
						m_cells.Remove(key);
					}
				}
			}
		}

		/// <summary>
		/// The objects covering pos; an empty list when there are none. The list must not be changed.
		/// </summary>
		public List<T> Get(Vector2 pos)
		{
			List<T> list;
			return m_cells.TryGetValue(Key(pos), out list) ? list : s_empty;
		}

		/// <summary>
		/// Every object covering at least one of positions, each once, added to result.
		/// </summary>
		public HashSet<T> GetByArea(IEnumerable<Vector2> positions, HashSet<T> result)
		{
			foreach (var pos in positions)
			{
				foreach (var obj in Get(pos))
				{
					result.Add(obj);
				}
			}
			return result;
		}

		public HashSet<T> GetByArea(IEnumerable<Vector2> positions)
		{
			return GetByArea(positions, new HashSet<T>());
		}

		public override IEnumerable<Vector2> GetPositions()
		{
			foreach (var key in m_cells.Keys)
			{
				yield return new Vector2((int)(key >> 32), (int)(key & 0xffffffff));
			}
		}
	}
}
