/*
 * Rotate swaps x and y when rot is true. Fixed truncates each component toward zero, so (-1.5,
 * 2.7) becomes (-1, 2).
 */
using UnityEngine;

namespace President
{
	internal static class VectorExtensions
	{
		public static Vector2 Rotate(this Vector2 vec, bool rot)
		{
			if (rot) return new Vector2(vec.y, vec.x);
			else return vec;
		}

		public static Vector2 Fixed(this Vector2 vec)
		{
			return new Vector2((int)vec.x, (int)vec.y);
		}

		public static Vector2 Rounded(this Vector2 vec)
		{
			return new Vector2(Round.ToInt(vec.x), Round.ToInt(vec.y));
		}
	}
}
