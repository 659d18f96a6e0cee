/*
 * Represents a mob's position as a single grid cell. It answers movement queries about that cell:
 * its world position through GridFacade, equality, a four-way facing angle, and the four
 * orthogonal neighbour cells. When built from two coordinates, z stays zero, and neighbours are
 * produced without checking whether they can be walked.
 */
using UnityEngine;
using System.Collections.Generic;


namespace President.Grid
{
	/// <summary>
	/// 移動経路のベースクラス
    /// <note>現時点では通りでない場所にいても若い番号が上下左右のグリッドにいるように考え上下左右の隣のグリッドを返します</note>
	/// </summary>
    public class GridPath : IMobPath
    {
		private Vector3 m_grid;

		public GridPath()
		{
		}

        public GridPath(float x, float y)
        {
            this.m_grid.x = x;
            this.m_grid.y = y;
        }

        public Vector3 grid { get { return m_grid; } }

		public void Initialize(Vector3 grid)
		{
			m_grid = grid;
		}


		/// <summary>
		/// 二つの移動経路が等しいかどうか
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public bool Equals(IMobPath p)
		{
			GridPath other = p as GridPath;
			if (other == null) {
				return false;
			}

			// Unity's Vector3 equality is approximate, so nearly equal cells compare equal, and
			// any other IMobPath type is never equal.
			return m_grid == other.m_grid;
		}

		/// <summary>
		/// 現在の位置をゲーム内の座標に変換してかえす。
		/// </summary>
		/// <returns>位置情報</returns>
		public Vector3 GetPosition()
		{
            return GridFacade.GridToWorld(m_grid);
		}

		public void SetOffset(UnityEngine.Vector3 offset)
		{
		}


		/// <summary>
		/// 自分の位置を中央として指定されたposからの角度を返す。
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public float GetAngle(IMobPath p)
		{
			GridPath other = p as GridPath;
			if (other == null) {
				return 0f;
			}

			float sa = m_grid.x - other.m_grid.x;
			float sb = m_grid.y - other.m_grid.y;
			
			// The x difference is checked first, so this cell at (3,5) against p at (2,9) gives 0
			// whatever the y values; identical cells fall through to 270.
			if (sa > 0f) {
				return 0f;
			} else if( sb > 0f ) {
				return 90f;
			} else if( sa < 0f ) {
				return 180f;
			} else {
				return 270f;
			}
		}
		
		public float GetAngleForAttacker(IMobPath p)
		{
			GridPath other = p as GridPath;
			if (other == null) {
				return 0f;
			}

			Vector3 target = m_grid - other.m_grid;

			// Unlike GetAngle, this result is continuous, in the range -180..180 degrees, for the
			// vector from p to this cell: this cell at (2,2) against p at (1,1) gives 45.
			return Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// 指定された場所から歩行できる位置
		/// </summary>
		/// <param name="grid"></param>
		/// <returns></returns>
		public IEnumerable<IMobPath> GetAllPath(Vector3 grid)
		{
			yield return new GridPath(grid.x, grid.y);
		}

        /// <summary>
        /// 近傍の歩行可能なグリッドを取得
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<IMobPath> NearPath()
        {
            // Neighbours come out in the order +x, -x, +y, -y.
            yield return new GridPath(m_grid.x + 1f, m_grid.y);

            yield return new GridPath(m_grid.x - 1f, m_grid.y);

            yield return new GridPath(m_grid.x, m_grid.y + 1f);

            yield return new GridPath(m_grid.x, m_grid.y - 1f);
        }
	}
}
