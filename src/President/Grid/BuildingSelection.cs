/*
 * Tracks one selected building and paints it with this selection's color. Because several
 * selections may point at the same building, the building's selectCount works as a reference
 * count: the highlight and effect-area plane are cleared only when the last selection leaves it.
 */
using UnityEngine;

using President.Models;

namespace President.Grid {
class BuildingSelection {
    public BuildingSelection(Color color) {
        m_color = color;
    }

    public Building building { get; private set; }
    Color m_color;

    /// <summary>
    /// The old building is released first (balloon unlocked, count decremented), then the new one
    /// is taken. Passing null just clears the selection. Passing the same building again leaves
    /// selectCount where it was.
    /// </summary>
    public void Set(Building building)
    {

        if (this.building != null && this.building.balloon != null)
        {
            Core.LockExtensions.Unlock(this.building.balloon);
        }

        if (building != null && building.balloon != null)
        {
            Core.LockExtensions.Lock(building.balloon);
        }

        if( this.building != null && this.building.buildingModel != null) {
            --this.building.selectCount;
            if( this.building.selectCount == 0 ) {
                this.building.selected = false;
                this.building.color = Color.white;
                this.building.DestroyEffectAreaPlane();
            }
        }

        this.building = building;
        if( this.building != null && this.building.buildingModel != null) {
            ++this.building.selectCount;
            if( this.building.selectCount > 0 ) {
                this.building.selected = true;
                this.building.color = m_color;
                if( this.building.IsValidEffectArea() ) {
                    this.building.CreateEffectAreaPlane();
                }
            }
        }
    }
}
} // president.grid namespace
