/*
 * Picks the grid layer for a building model. A temporary model goes on the effect layer when it is
 * forced floating or not placable. Roads and bridges go on the ground layer, and all other models
 * on the building layer.
 */
using President.Models;
using UnityEngine;

namespace President.Grid
{
	internal static class ModelExtensions
	{
		public static GridLayer GetLayer(this IBuildingModel model)
		{
			if (model is TemporaryBuildingModel) {
				TemporaryBuildingModel tmpmodel = (TemporaryBuildingModel)model;
				if (tmpmodel.forceFloating) return GridLayer.BUILDING_EFFECT;

				return tmpmodel.IsPlacable ? GridLayer.BUILDING : GridLayer.BUILDING_EFFECT;
			}
			
			if (model.isRoad || model.isBridge) return GridLayer.GROUND;
			return GridLayer.BUILDING;
		}
	}
}
