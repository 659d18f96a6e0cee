using System;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Shows an alert above a building that lacks electricity or water: the electricity icon, the
	/// water icon, or both, painted with GetColor and drawn on GetLayer.
	/// </summary>
	public abstract class PowerSupplyPresenter : BuildingHandler
	{
		[Serializable]
		public class Params
		{
			public GameObject electricityAlert;
			public GameObject waterAlert;
		}

		private GameObject m_electricity;
		private GameObject m_water;

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			var indicate = ShouldIndicate(model);
			Show(ref m_electricity, parameters.powerSupplyPresenter.electricityAlert, indicate && !PowerSupplied(model), new Vector3(-20f, 80f, -1000f));
			Show(ref m_water, parameters.powerSupplyPresenter.waterAlert, indicate && !WaterSupplied(model), new Vector3(20f, 80f, -1000f));
		}

		void Show(ref GameObject instance, GameObject prefab, bool show, Vector3 position)
		{
			if (instance == null)
			{
				if (!show || prefab == null) return;
				instance = (GameObject)Instantiate(prefab);
				instance.transform.parent = building.balloonRoot;
				instance.transform.localPosition = position;
				instance.SetLayerRecursively(GetLayer());
				foreach (var sprite in instance.GetComponentsInChildren<tk2dBaseSprite>())
				{
					sprite.color = GetColor();
				}
			}
			instance.SetActive(show);
		}

		protected override void OnReleaseImpl()
		{
			if (m_electricity != null) m_electricity.SetActive(false);
			if (m_water != null) m_water.SetActive(false);
		}

		protected virtual Color GetColor()
		{
			return Color.white;
		}

		/// <summary>
		/// Completed buildings that lack a resource they need.
		/// </summary>
		protected virtual bool ShouldIndicate(IBuildingModel model)
		{
			var m = model as BuildingModel;
			return m != null && m.completed && !HasEnoughResource(m);
		}

		protected virtual bool PowerSupplied(IBuildingModel model)
		{
			var m = model as BuildingModel;
			return m == null || m.powerSupplied || !m.RequireElectricity();
		}

		protected virtual bool WaterSupplied(IBuildingModel model)
		{
			var m = model as BuildingModel;
			return m == null || m.waterSupplied || !m.RequireWater();
		}

		protected virtual bool HasEnoughResource(IBuildingModel model)
		{
			var m = model as BuildingModel;
			return m == null || m.hasEnoughResource;
		}

		protected virtual int GetLayer()
		{
			return gameObject.layer;
		}
	}

	/// <summary>
	/// The supply alert of the city's buildings, floating above them.
	/// </summary>
	public class FloatingPowerSupplyPresenter : PowerSupplyPresenter
	{
	}
}
