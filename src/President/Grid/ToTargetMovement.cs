/*
 * Path walk starting at startPos. MoveNext makes path[1] the first target when present. A lone
 * point equal to startPos returns false.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;

namespace President.Grid {
	public class ToTargetMovement : PathMovement
	{
		public bool Initialize(List<IMobPath> path,
			Vector3 startPos, Vector3 offset
			)
		{
			if (path.Count == 0) {
				return false;
			}
			m_path = path;
			m_index = 0;
			m_offset = offset;
			m_to = startPos;
			MoveNext();
			return m_length <= float.MaxValue / 2;
		}

	}
}
