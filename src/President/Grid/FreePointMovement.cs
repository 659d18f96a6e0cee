/*
 * Wanders a mob freely over cells that pass IsPlacableForAnimal, on land or in water as set by
 * Initialize. Each leg is a straight line from the current grid point. Next samples 50 random
 * directions and lengths, scores each with Eval, and keeps the one that gets furthest through
 * placeable cells. MovePosition interpolates along the leg and starts a new one once the distance
 * covered reaches the leg's world length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.Grid {
	public class FreePointMovement : IMobMovement
	{
		private GridPath[] m_path = new GridPath[2];
		private Vector3 m_offset;
		private float m_current;
		private float m_length;
		private bool m_inWater;

		/// <summary>
		/// m_current and m_length are world distances, and their ratio lerps between the two grid
		/// endpoints. The angle comes from the grid step taken this call.
		/// </summary>
		void IMobMovement.MovePosition(float value, bool next, out Vector3 position, out float angle)
		{
			var beforePos = gridPosition;

			m_current += value;

			var p = gridPosition;
			position = GridFacade.GridToWorld(p) + m_offset;
			var v = p - beforePos;
			angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

			if (m_current >= m_length) {
				// The new leg starts where this one ended; the Vector3 becomes a Vector2, dropping
				// z.
				Next(p);
			}
		}

		IMobPath IMobMovement.GetCurrentPath()
		{
			return m_path[0];
		}
		
		void IMobMovement.Back()
		{
			// noop
		}

		Vector3 gridPosition {
			get {
				return Vector3.Lerp(m_path[0].grid, m_path[1].grid, Mathf.Clamp01(m_current/m_length));
			}
		}

		public void Initialize(Vector2 startGridPoint, Vector3 offset, bool inWater)
		{
			m_offset = offset;
			m_inWater = inWater;
			Next(startGridPoint);
		}

		void Next(Vector2 startGridPoint)
		{
			var list = new List<CTuple<float, Vector2>>();
			int cnt;
			for (cnt = 0; cnt < 50; cnt++) {
				// Each candidate has a length of 1 to 5 grid units in any direction.
				var length = UnityEngine.Random.Range(1.0f, 5.0f);
				var angle = UnityEngine.Random.Range(0.0f, 360.0f);
				var vec = (Vector2)(Quaternion.AngleAxis(angle, Vector3.forward) * (Vector3)new Vector2(length, 0));
				list.Add(CTuple.Create(Eval(startGridPoint, vec), vec));
			}
			// Sorting by score descending puts the candidate that reaches furthest first.
			var sorted = list.Sorted((x,y) => y.first.CompareTo(x.first));
			var val = sorted.First();
			// The chosen direction is kept but cut to the reached distance. A vector of length 4
			// scoring 2.1 gives a 2.1-unit leg.
			var dest = val.second.normalized * val.first;
			m_path[0] = new GridPath(startGridPoint.x, startGridPoint.y);
			m_path[1] = new GridPath(startGridPoint.x + dest.x, startGridPoint.y + dest.y);
			m_length = ((Vector2)GridFacade.GridToWorld(m_path[0].grid) - (Vector2)GridFacade.GridToWorld(m_path[1].grid)).magnitude;
			m_current = 0;
		}

		/// <summary>
		/// Samples along vec every 0.3 units, starting at 0.6. It returns the last sample before
		/// the first unplaceable one, so a failure at 1.2 returns 0.9 and a failure at 0.6 returns
		/// 0.3. With no failure it returns the first sample at or past the magnitude, for example
		/// about 2.1 for a magnitude of 2.
		/// </summary>
		float Eval(Vector2 src, Vector2 vec)
		{
			var mag = vec.magnitude;
			float v = 0;
			v = 0.6f;
			for (; v < mag; v+= 0.3f) {
				var vv = Mathf.Clamp01(v / mag);
				if (!SingletonBehaviour<GridFacade>.Instance.IsPlacableForAnimal(src+vv * vec, m_inWater)) {
					v-= 0.3f;
					break;
				}
			}
			return v;
		}
	}

}
