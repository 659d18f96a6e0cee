/*
 * Wanders a mob over connected paths without a goal. Each arrival at Current's position picks a
 * neighbour that is not in MobController's closed paths. When there is a choice, it avoids the
 * path just left. Back turns the mob around mid-segment.
 */
using UnityEngine;
using System;
using System.Linq;
using President.Models;

namespace President.Grid {
	public class RandomMovement : IMobMovement
	{
		protected Vector3 FromPos;
		protected Vector3 ToPos;
		protected float Angle;
		protected Vector3 Offset;
		protected IMobPath Prev;
		protected IMobPath Current;
		protected float Length;
		float m_curpos;

		public RandomMovement()
		{
		}

		/// <summary>
		/// Prev starts null, so the first choice may be any open neighbour. This always returns
		/// true.
		/// </summary>
		public bool Initialize(Vector3 from, IMobPath start,
			 Vector3 offset, float angle
			)
		{
			FromPos = from;
			ToPos = start.GetPosition() + offset;
			Offset = offset;
			Angle = angle;
			Length = ((Vector2)ToPos - (Vector2)FromPos).magnitude;
			Prev = null;
			Current = start;
			return true;
		}

		public IMobPath GetCurrentPath()
		{
			return Current;
		}

		public void MovePosition(float value, bool next, out Vector3 position, out float angle)
		{
			m_curpos += value;
			while(m_curpos > Length) {
				if (next) {
					m_curpos -= Length;
					MoveNext();
				} else {
					m_curpos = Length;
				}
			}
			position = Vector3.Lerp(FromPos, ToPos, m_curpos / Length);
			angle = Angle;
		}
		
		void MoveNext()
		{
			var p = Current;
			Current = GetNext();
			Prev = p;
			FromPos = ToPos;
			ToPos = Current.GetPosition() + Offset;
			Angle = Current == p ? Angle : Current.GetAngle(p);
			Length = ((Vector2)ToPos - (Vector2)FromPos).magnitude;
			// GetNext returns Current when no neighbour is open, which makes a zero-length
			// segment. Setting it to 1 lets the mob wait one unit per check instead of looping
			// forever.
			if (Math.Abs(Length) <= 0) {
				Length = 1;
			}
		}

		IMobPath GetNext()
		{
			var np = Current.NearPath().Where(np2 => !Singleton<MobController>.I.GetClosedPath().Any(cp => cp.Equals(np2)) ).ToList();
			if (np.Count == 0) {
				return Current;
			} else if (np.Count == 1) {
				return np.First();
			}
			if (Prev == null) {
				return UnityUtils.Choose(np);
			} else {
				// Prev is excluded only among two or more candidates. At a dead end whose one open
				// neighbour is Prev, the mob turns back.
				var x = UnityUtils.Choose(np.Where(x2 => !x2.Equals(Prev)).ToList());
				return x;
			}
		}
		
		public void Back()
		{
			if (Prev == null) {
				return;
			}
			var x = FromPos;
			FromPos = ToPos;
			ToPos = x;
			// Mirrors the progress, so 1 of 4 becomes 3 of 4. The mob stays on the same spot but
			// faces the other way.
			m_curpos = Length - m_curpos;
			Angle = Prev.GetAngle(Current);
			var c = Current;
			Current = Prev;
			Prev = c;
		}
	}

}
