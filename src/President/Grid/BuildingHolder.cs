/*
 * Keeps one selected building per holder and tints it with the holder's color. Several holders can
 * select the same building, so the shared selectCount decides when the selected look is removed.
 */
using UnityEngine;

namespace President.Grid
{
	internal class BuildingHolder
	{
		public Building building { get; private set; }
		
		public BuildingHolder(Color color)
		{
			m_color = color;
		}
		
		/// <summary>
		/// Releases the old building before taking the new one, so setting the same building again
		/// leaves its count unchanged. Passing null clears the selection.
		/// </summary>
		public void Set(Building building)
		{
			// previous selection
			if (this.building != null && this.building.balloon) {
				this.building.balloon.Unlock();	
			}
			
			// new selection
			if (building && building.balloon) {
				building.balloon.Lock();
			}

			if (this.building != null && this.building.buildingModel != null) {
				--this.building.selectCount;
				// Only the last holder to release the building resets its color and removes its
				// effect area plane.
				if (this.building.selectCount == 0) {
					this.building.selected = false;
					this.building.color = Color.white;
					this.building.DestroyEffectAreaPlane();
				}
			}
			
			this.building = building;

			if (this.building != null && this.building.buildingModel != null) {
				++this.building.selectCount;
				if (this.building.selectCount > 0) {
					this.building.selected = true;
					this.building.color = m_color;
					if (this.building.IsValidEffectArea()) {
						this.building.CreateEffectAreaPlane();
					}
				}
			}
		}
		
		private Color m_color;
	}
}
