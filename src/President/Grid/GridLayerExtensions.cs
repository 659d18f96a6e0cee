/*
 * Maps each grid layer to its effect layer and to a z depth.
 */
using UnityEngine;

namespace President.Grid
{
	internal static class GridLayerExtensions
	{
		public static GridLayer ToEffectLayer(this GridLayer layer)
		{
			switch (layer) {
			case GridLayer.BG:
				return GridLayer.BG_EFFECT;
				
			case GridLayer.GROUND:
				return GridLayer.GROUND_EFFECT;
				
			case GridLayer.BUILDING:
				return GridLayer.BUILDING_EFFECT;
			}
			
			// Any layer other than BG, GROUND and BUILDING, including the effect layers, comes
			// back unchanged.
			return layer;
		}

		public static float ToDepthValue(this GridLayer layer)
		{
			// Depth is the enum value times 3000, so a layer whose value is 2 sits at z 6000.
			return ((int)layer) * 3000;
		}
		
		public static Vector3 ToVector(this GridLayer layer)
		{
			return new Vector3(0, 0, layer.ToDepthValue());
		}

	}
}
