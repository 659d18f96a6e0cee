/*
 * Mirrors building changes into every saved field layout in the player prefs model, matching
 * entries by building hash or parameter id. The prefs are marked dirty whenever an entry changes.
 * Every operation does nothing unless a user was given and field save data exists. Moving a
 * building to storage clears the building reference on its entries.
 */
using System.Collections.Generic;
using System.Linq;

using President.Models.Defs;

namespace President.Models
{
	public class LayoutTracker : ITracker
	{
		private UserModel m_user;

		public LayoutTracker()
		{
		}

		public LayoutTracker(UserModel user)
		{
			m_user = user;
		}

		public void MoveToStorage(BuildingModel building)
		{
			if (!IsReadyForExecute()) {
				return;
			}

			var buildings = App.Main.Instance.playerPrefsModel.fieldSaveData
				.SelectMany(data => data.buildings.Where(b => b.building.hash == building.hash));

			foreach (var b in buildings) {
				b.building = new CollectionManager<BuildingModel>.Ref(string.Empty);
				RequestFlush();
			}
		}

		public void RemoveFromStorage(BuildingParameterDef param, BuildingModel building)
		{
			if (!IsReadyForExecute()) {
				return;
			}

			foreach (var data in App.Main.Instance.playerPrefsModel.fieldSaveData) {
				// In each layout, only the first cleared entry with this parameter is reattached
				// to the building.
				var b = data.buildings.FirstOrDefault(e => e.param.id == param.id && string.IsNullOrEmpty(e.building.hash));
				if (null == b) {
					continue;
				}
				b.building = new CollectionManager<BuildingModel>.Ref(building);
				RequestFlush();
			}
		}

		public void DeleteFromStorage(BuildingParameterDef param, int count)
		{
			if (!IsReadyForExecute()) {
				return;
			}

			foreach (var data in App.Main.Instance.playerPrefsModel.fieldSaveData) {
				var list = data.buildings.Where(b => b.param.id == param.id && string.IsNullOrEmpty(b.building.hash)).ToList();
				// Trims this parameter's cleared entries down to the number the user still holds
				// in storage. For example, 4 cleared entries with 1 in storage removes the first
				// 3, and a zero or negative difference removes nothing.
				var removeCount = list.Count - m_user.storageBuildings.Count(param);
				for (int i = 0; i < removeCount; i++) {
					data.buildings.Remove(list[i]);
					RequestFlush();
				}
			}
		}

		public void Promote(BuildingModel b1, IEnumerable<BuildingModel> materials)
		{
			if (!IsReadyForExecute()) {
				return;
			}

			// The materials are enumerated once, so the checks made for each layout do not
			// re-enumerate the source.
			var ms = materials as IList<BuildingModel> ?? materials.ToList();

			foreach (var data in App.Main.Instance.playerPrefsModel.fieldSaveData) {
				// With materials, the entries of both the promoted building and its materials are
				// dropped from the layout. Without materials, the promoted building's entry takes
				// its new parameter reference.
				if (ms.Any()) {
					var buildings = data.buildings.Where(b => b.building.hash == b1.hash || ms.Any(m => m.hash == b.building.hash)).ToList();
					foreach (var b in buildings) {
						data.buildings.Remove(b);
						RequestFlush();
					}
				} else {
					var b = data.buildings.FirstOrDefault(e => e.building.hash == b1.hash);
					if (null == b) {
						continue;
					}
					b.param = b1.buildingParam.Reference;
					RequestFlush();
				}
			}
		}

		private bool IsReadyForExecute()
		{
			return null != m_user && null != App.Main.Instance.playerPrefsModel.fieldSaveData;
		}

		private void RequestFlush()
		{
			App.Main.Instance.playerPrefsModel.isDirty = true;
		}
	}
}
