/*
 * Stores one object per cell of a fixed 100×100 grid, mapping world positions to cells by
 * truncating to integers and adding 25, so positions from -25 to 74 on each axis fit. Objects are
 * marked over a given rectangle or over the area the retriever reports for them, and unmarked by
 * writing default values back. Reads and writes outside the grid are ignored and read as default,
 * and a cell counts as occupied when it holds a non-null value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace President.Models
{
	// 맵 설정시 데이터 파악용 클래스
	public class PositionMap<T> : PositionMapBase<T>, System.IDisposable
	{
		#region 맵 생성시 사용되는 변수들
		private const int SIZE = 100;
		private const int X_OFFSET = 25;
		private const int Y_OFFSET = 25;

		private T[,] m_dic;
		#endregion

		#region 생성자 및 소멸자
		/// <summary>
		/// A map filled only through Mark(obj, pos) and Unmark(obj, area), which need no retriever.
		/// </summary>
		public PositionMap() : this(null)
		{
		}

		public PositionMap(System.Func<T, IArea> retriever) : base(retriever)
		{
			m_dic = new T[SIZE, SIZE];			//사이즈 만큼 차원 배열에 집어넣기

		}
		public void Dispose()
		{
			m_dic = null;
		}

		#endregion

		#region 맵지정시 범위 확인
		bool Inside(int x, int y)
		{
			return (0 <= x && 0 <= y) && (x < SIZE && y < SIZE);
		}

		void GetIntPosition(Vector2 pos, out int x, out int y)
		{
			// Casting truncates toward zero, e.g. (-3.7, 10.2) becomes cell (22, 35), and both
			// -0.5 and 0.5 land in column 25.
			x = (int)pos.x + X_OFFSET;
			y = (int)pos.y + Y_OFFSET;
		}

		protected T Retrieve(Vector2 pos)
		{
			int x, y;
			GetIntPosition(pos, out x, out y);
			return Retrieve(x, y);
		}
		protected T Retrieve(int x, int y)
		{

			if (Inside(x, y))   						//맵지정시 범위 확인
				return m_dic[x, y];							//범위 안이라면 좌표에 지정된 위치 확인

			return default(T);							//맵지정시 범위 확인 실패
		}

		protected void Set(Vector2 pos, T obj)
		{
			int x, y;
			GetIntPosition(pos, out x, out y);
			Set(x, y, obj);
		}

		protected void Set(int x, int y, T obj)
		{
			if (Inside(x, y))							//맵지정시 범위 확인
			{
				m_dic[x, y] = obj;							//범위 안이라면 좌표에 obj 추가
			}
		}
		#endregion

		#region 맵 비우기
		public void Clear()
		{
			System.Array.Clear(m_dic, 0, m_dic.Length);
		}
		#endregion


		#region 맵 지정 – 실행
		public override void Mark(T obj)
		{
			Mark(obj, null);
		}

		public void Mark(T obj, Vector2 pos)
		{
			Set(pos, obj);   							//obj좌표 넣음
		}

		/// <summary>
		/// With no area the retriever supplies the cells, so this path needs a map built with a
		/// retriever.
		/// </summary>
		public void Mark(T obj, RectArea? area)
		{
			IArea target;
			if (area != null)
			{
				target = (RectArea)area;
			}
			else
			{
				target = retriever(obj);
			}

			foreach (var pos in target)
			{
				Set(pos, obj);
			}
		}
		#endregion
		#region 맵 삭제
		public override void Unmark(T obj)
		{
			Unmark(obj, null);
		}

		/// <summary>
		/// Writes default to every cell of the area whatever it held, so cells shared with an
		/// overlapping object are cleared too.
		/// </summary>
		public void Unmark(T obj, RectArea? area)
		{
			IArea target;

			if (area != null)
			{
				target = (RectArea)area;
			}
			else
			{
				target = retriever(obj);
			}

			foreach (var pos in target)
			{
				Set(pos, default(T));
			}
		}
		#endregion
		#region 맵 특정위치에 있는지 체크
		public bool Contains(Vector2 pos)
		{
			int x, y;
			GetIntPosition(pos, out x, out y);
			return Inside(x, y) && (Retrieve(x, y) != null);
		}

		public bool Contains(Vector2 pos, IEnumerable<T> excepts)
		{
			var table = new HashSet<T>(excepts);
			return this._Contains(pos, table);
		}

		public bool Contains(Vector2 pos, T except)
		{
			var excepts = new HashSet<T>();
			excepts.Add(except);
			return this._Contains(pos, excepts);
		}

		/// <summary>
		/// True only when the cell is inside the grid, occupied, and its occupant is not among
		/// excepts; e.g. a cell holding A with excepts {A} gives false.
		/// </summary>
		private bool _Contains(Vector2 pos, HashSet<T> excepts)
		{
			int x, y;
			GetIntPosition(pos, out x, out y);

			if (Inside(x, y) == false)
			{
				return false;
			}

			var buf = Retrieve(x, y);

			if (buf == null) return false;

			return !excepts.Contains(buf);
		}
		#endregion
		#region 맵에 위치 지정하는 함수
		/// <summary>
		/// Returns false both for empty cells and for positions outside the grid.
		/// </summary>
		public bool TryGetValue(Vector2 pos, out T ret)
		{
			var buf = Retrieve(pos);
			if (buf == null)
			{
				ret = default(T);
				return false;
			}
			ret = buf;
			return true;
		}

		public T Get(Vector2 pos)
		{
			var buf = Retrieve(pos);
			if (buf == null) return default(T);
			return buf;
		}
		public T GetFast(Vector2 pos)
		{
			return Retrieve(pos);
		}
		#endregion

		#region 맵에 위치 정보를 나타내는 리스트로 반환
		/// <summary>
		/// Scans world coordinates 0 to 49 on each axis, which after the offset are cells 25 to 74,
		/// yielding each occupied position in world coordinates.
		/// </summary>
		public override IEnumerable<Vector2> GetPositions()
		{

			int x, y;
			for (x = 0; x < 50; x++)					//x좌표 0부터 시작
			{
				for (y = 0; y < 50; y++)					//y좌표 0부터 시작
				{
					if (Retrieve(new Vector2(x, y)) != null)		//[x. y] 있는지 확인
					{

						yield return new Vector2(x, y);					//좌표 반환 실행  1
					}
				}
			}

		}
		#endregion
	}
}
