/*
 * Walks a mob along a list of IMobPath waypoints, one straight segment at a time, from m_from to
 * m_to. Each end is a path position plus m_offset. m_curpos is the distance covered on the current
 * segment. MovePosition adds to it and carries any excess into following segments through
 * MoveNext, which also sets the segment's length and angle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.Grid {
	public class PathMovement : IMobMovement
	{
		protected List<IMobPath> m_path;
		protected int m_index;
		protected float m_curpos;
		protected float m_length;
		protected float m_angle;
		protected Vector3 m_from;
		protected Vector3 m_to;
		protected bool m_isFinihed;
		protected Vector3 m_offset;

		public bool isFinished {
			get { return m_isFinihed; }
		}

		/// <summary>
		/// The first segment runs from `from` to path[0] at the given angle. m_index stays where it
		/// was, so MoveNext later heads to the next entry.
		/// </summary>
		public bool Initialize(List<IMobPath> path,
			Vector3 from, float angle, Vector3 offset
			)
		{
			if (path.Count < 1) {
				return false;
			}
			m_path = path;
			m_from = from;
			m_angle = angle;
			m_offset = offset;
			m_to = path[0].GetPosition() + m_offset;
			m_length = ((Vector2)m_to - (Vector2)m_from).magnitude;
			return true;
		}

		/// <summary>
		/// Needs at least two points. Setting m_to to path[0] before MoveNext makes the first
		/// segment path[0] to path[1].
		/// </summary>
		public bool Initialize(List<IMobPath> path, Vector3 offset)
		{
			if (path.Count < 2) {
				return false;
			}
			m_path = path;
			m_index = 0;
			m_offset = offset;
			m_to = path[0].GetPosition() + m_offset;
			MoveNext();
			return true;
		}

		public IMobPath GetCurrentPath()
		{
			return m_path[m_index];
		}

		public virtual void MovePosition(float value, bool next, out Vector3 position, out float angle)
		{
			m_curpos += value;
			// With next set, leftover distance flows into following segments. isFinished turns
			// true when the segment ending at the last point is overrun. Without next, progress is
			// clamped to the segment end.
			while(m_curpos > m_length) {
				if (next) {
					m_curpos -= m_length;
					m_isFinihed = m_path.Count <= m_index + 1;
					MoveNext();
				} else {
					m_curpos = m_length;
				}
			}
			position = m_length <= 0 ? m_to: Vector3.Lerp(m_from, m_to, m_curpos / m_length);
			angle = m_angle;
		}

		protected void MoveNext()
		{
			if (m_path.Count > m_index + 1) {
				m_index++;
			}

			m_from = m_to;
			m_to = m_path[m_index].GetPosition() + m_offset;
			m_length = ((Vector2)m_to - (Vector2)m_from).magnitude;
			// A zero-length segment is passed at once while points remain; at the last point it gets
			// length MaxValue, so curpos/length stays finite and the walker holds still.
			if (m_length <= float.Epsilon) {
				m_length = m_path.Count > m_index + 1 ? 0 : float.MaxValue;
			}
			if (m_index > 0) {
				m_angle = m_path[m_index].GetAngle(m_path[m_index-1]);
			} else {
				// Only reached while m_index is 0, which means a one-entry list.
				// Vector3.Angle(forward, (1,1,0)) is 90, so the result is 90, or 270 when the
				// travel direction's y exceeds its x.
				var from = new Vector3(m_from.x, m_from.y, 0);
				var to = new Vector3(m_to.x, m_to.y, 0);
				var value = to - from;
				var x = value.normalized;
				var next = new Vector3(1, 1, 0);
				var y = next.normalized;
				m_angle = Vector3.Angle(Vector3.forward, y);
				if (Vector3.Cross(y, x).z > 0) {
					m_angle = 360.0f - m_angle;
				}
			}
		}
		
		public void Back()
		{
		}

	}
}
