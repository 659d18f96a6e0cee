/*
 * Keeps a static, lock-guarded registry of position maps held by weak reference, giving each
 * registered map a sequential index that Dump logs with it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace President.Models
{
	// 맵 설정 바탕 되는 클래스
	public abstract class PositionMapBase
	{
		#region 자원관리로 메모리 절약 딕셔너리들
		protected int m_index = 0;
		#endregion

		#region 변수 선언
		public static List<WeakReference<PositionMapBase>> s_collections = new List<WeakReference<PositionMapBase>>();
		private static object lockRoot = new object();
		protected static int s_index = 0; // 편집해도 무방함.
		#endregion


		#region 생성자 및 소멸자
		public PositionMapBase()
		{
		}
		~PositionMapBase()
		{
		}
		#endregion

		public static void Add(PositionMapBase manager)
		{
			lock (lockRoot)
			{
				// Indexes start at 0 and grow by one per registration; the constructor does not
				// register, so Add must be called explicitly.
				manager.m_index = s_index++;
				s_collections.Add(new WeakReference<PositionMapBase>(manager));
			}
		}

		public static void Remove(PositionMapBase manager)
		{
			lock (lockRoot)
			{
				// Rebuilds the list, dropping the given map along with any entry that is no longer
				// alive.
				s_collections = s_collections.Where(x => x.IsAlive && !(x.Target == manager)).ToList();
			}
		}

		public static void Dump()
		{
			Debug.Log("dump collection managers");
			lock (lockRoot)
			{
				foreach (var collection in s_collections.Where(x => x.IsAlive))
				{
					Debug.Log(string.Format("{0}#{1}", collection.Target, collection.Target.m_index));
				}
			}
		}
	}
}
