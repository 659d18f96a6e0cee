/*
 * Maps a grid layer to its matching effect layer, and to a depth along z that gives each layer its
 * own band of 3000 units.
 */
namespace Core
{
    using President.Grid;
    using UnityEngine;
    
    internal static class GridLayerExtensions
    {
        
        public static GridLayer ToEffectLayer(this GridLayer layer)
        {
            if (layer == GridLayer.BG)
            {
                return GridLayer.BG_EFFECT;
            }
            if (layer == GridLayer.GROUND)
            {
                return GridLayer.GROUND_EFFECT;
            }
            if (layer == GridLayer.BUILDING)
            {
                return GridLayer.BUILDING_EFFECT;
            }
            // Any layer other than BG, GROUND and BUILDING is returned unchanged, including the
            // effect layers themselves.
            return layer;
        }
        
        public static float ToDepthValue(this GridLayer layer)
        {
            // The depth is the layer's enum value times 3000, so a layer with value 2 sits at
            // 6000.
            return (int)layer * 3000;
        }
        
        public static Vector3 ToVector(this GridLayer layer)
        {
            return new Vector3(0f, 0f, layer.ToDepthValue());
        }
    }
}
