/*
 * Specializes the power-supply indicator for temporary supply. It draws in white on the
 * "Temporary" layer and reads the model's temporary supply flags instead of the regular ones.
 */
using UnityEngine;

using President.Models;

namespace President.Grid {
public class TemporaryPowerSupplyPresenter : PowerSupplyPresenter
{
    protected override Color GetColor() {
        return Color.white;
    }

    protected override bool ShouldIndicate(IBuildingModel model) {
        var m = model as BuildingModel;
        if( m != null ) {
            // Only completed buildings lacking temporary resources get the indicator. Models that
            // are not a BuildingModel never do.
            return m.completed && !HasEnoughResource(m);
        }
        return false;
    }

    protected override bool PowerSupplied(IBuildingModel model) {
        var m = model as BuildingModel;
        if( m == null )
            return false;

        // A building that needs no electricity counts as supplied even without temporary power.
        // WaterSupplied follows the same rule for water.
        return m.GetNeedElectricity() == 0 || m.temporaryPowerSupplied;
    }

    protected override bool WaterSupplied(IBuildingModel model) {
        var m = model as BuildingModel;
        if( m == null )
            return false;

        return m.GetNeedWater() == 0 || m.temporaryWaterSupplied;
    }

    protected override bool HasEnoughResource(IBuildingModel model) {
        var m = model as BuildingModel;
        return m != null && m.hasEnoughTemporaryResource;
    }

    protected override int GetLayer() {
        return LayerMask.NameToLayer("Temporary");
    }
}
} // president.grid namespace
