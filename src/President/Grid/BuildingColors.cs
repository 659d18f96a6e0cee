/*
 * Serializable colour defaults for building views: half-transparent white, a bluish reserved tint,
 * and white, green and red effect colours.
 */
using System;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The colours building views paint with.
	/// </summary>
	[Serializable]
	public class BuildingColors
	{
		public Color SemiTransparentColor = new Color(1f, 1f, 1f, 0.5f);
		public Color ReservedColor = new Color(0.5f, 0.5f, 1f, 1f);
		public Color NeutralEffectColor = Color.white;
		public Color UpEffectColor = Color.green;
		public Color DownEffectColor = Color.red;
	}
}
