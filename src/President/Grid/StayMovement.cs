/*
 * Holds a mob still: MovePosition always reports the fixed position plus offset and the fixed
 * angle. It has no current path and ignores how far it is asked to move.
 */
using UnityEngine;
using President.Models;

namespace President.Grid {
	public class StayMovement : IMobMovement
	{
		private Vector3 m_pos;
		private float m_angle;
		protected Vector3 m_offset;

		public StayMovement(Vector3 pos, Vector3 offset, float angle)
		{
			m_pos = pos;
			m_angle = angle;
			m_offset = offset;
		}
		public IMobPath GetCurrentPath()
		{
			return null;
		}

		public void MovePosition(float value, bool next, out Vector3 position, out float angle)
		{
			position = m_pos + m_offset;
			angle = m_angle;
		}
		public void Back()
		{}
	}
}
