/*
 * Reads ground at a Vector2 by truncating it, passing y first and x second.
 */
using UnityEngine;

namespace Core
{
    static class GroundTypeExtensions
    {
		public static President.Models.GroundType GetAt(this President.Models.IGroundInformationProvider ground, Vector2 vec)
		{
			return ground.GetAt((int)vec.y, (int)vec.x);
		}
	}
}
