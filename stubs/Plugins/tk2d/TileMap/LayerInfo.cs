// Stands in for 2D Toolkit's tile map layer settings (tk2dRuntime.TileMap.LayerInfo).
using System;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class LayerInfo
	{
		public string name = "";
		public bool useColor = true;
		public bool skipMeshGeneration;
		public string sortingLayerName = "";
		public int sortingOrder;
	}
}
