/*
 * Treats a sprite holder as empty only when the reference itself is null.
 */
using UnityEngine;

namespace President.Grid
{
	internal static class BuildingSpriteHolderExtensions
	{
		public static bool IsEmpty(this SpritePacker.SlabbedSpriteHolder holder)
		{
			return holder == null;
		}
	}
}
