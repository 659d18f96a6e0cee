/*
 * Places a building from temporary storage at the position and rotation the placement model holds,
 * then goes back to normal mode.
 */
using UnityEngine;
using President.Models;

namespace President.Grid.GridManipulators
{
	/// <summary>
	/// 一時保管庫から家具を持ち出して開いている隙間に配置する処理。
	/// 通常の家具移動とほとんど同じ処理。
	/// </summary>
	public class TemporaryMover : BuildingMover
	{
		protected override void Attept()
		{
			var building = sourceModel as BuildingModel;
			// Only building models are handled. Any other source model changes nothing, and normal
			// mode is not restarted.
			if (building == null)
			{
				return;
			}

			currentUser.buildings.Remove(building);
			// The cast truncates toward zero, so a position of 3.7 becomes cell 3.
			building.x = (int)m_model.pos.x;
			building.y = (int)m_model.pos.y;
			building.rotation = m_model.rotation;
			currentUser.buildings.Add(building);

			facade.StartNormal();
		}
	}
}
