/*
 * Writes all three color fields at once. Leaving out whiteAdd or gray resets that field to 0
 * rather than keeping its old value.
 */
using UnityEngine;

namespace President.Grid
{
	internal static class IColorProviderExtensions
	{
		public static void UpdateColor(this IColorProvider provider, Color mulColor, float whiteAdd = 0, float gray = 0)
		{
			provider.color.mulColor = mulColor;
			provider.color.whiteAdd = whiteAdd;
			provider.color.gray = gray;
		}
	}
}
