/*
 * Typed base for position maps, holding the optional function that gives the area an object
 * covers, used by Mark and Unmark when no explicit area is passed.
 */
using System.Collections.Generic;
using UnityEngine;


namespace President.Models
{
	// 맵 설정 바탕 되는 클래스
	public abstract class PositionMapBase<T> : PositionMapBase
	{
		#region 변수 선언
		private System.Func<T, IArea> m_retriever;

        public abstract void Mark(T obj);
        public abstract void Unmark(T obj);
		public abstract IEnumerable<Vector2> GetPositions();
		#endregion

		#region 생성자
		public PositionMapBase(System.Func<T, IArea> retriever)
		{
			m_retriever = retriever;
		}
		protected System.Func<T, IArea> retriever { get { return m_retriever; } }
		#endregion
	}
}
