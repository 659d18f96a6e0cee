/*
 * Chooses the grid layer a building model is drawn on, from its type and flags.
 */
using President.Models;
using UnityEngine;

namespace Core {
  /// <summary>
  /// 建設物の描画レイヤーを取得する。
  /// </summary>
  static class BuildingLayerExtensions {
    public static President.Grid.GridLayer GetLayer(this IBuildingModel model) {
      // Checked before the road test, so a temporary road or bridge still gets a building or
      // effect layer, never the ground layer.
      if (model is President.Grid.TemporaryBuildingModel) {
        var temporaryBuildingModel = model as President.Grid.TemporaryBuildingModel;
        if (temporaryBuildingModel.forceFloating) return President.Grid.GridLayer.BUILDING_EFFECT;
        // A temporary building that is not forced to float and cannot be placed drops to the
        // building layer.
        return temporaryBuildingModel.IsPlacable ? President.Grid.GridLayer.BUILDING_EFFECT : President.Grid.GridLayer.BUILDING;
      } else if (model.isRoad || model.isBridge) {
        return President.Grid.GridLayer.GROUND;
      }
      
      return President.Grid.GridLayer.BUILDING;
    }
  }
}
