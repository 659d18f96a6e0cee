using System;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Shows the building's progress bar above it (here: while it is being promoted).
	/// </summary>
	public class BuildingBarController : BuildingHandler
	{
		[Serializable]
		public class Params
		{
			public BuildingBar buildingBar;
		}

		private PrefabHolder<BuildingBar> m_bar;

		private PrefabHolder<BuildingBar> bar
		{
			get
			{
				return m_bar ?? (m_bar = new PrefabHolder<BuildingBar>(parameters.buildingBarController.buildingBar, instance => {
					instance.transform.parent = building.balloonRoot;
					instance.transform.localPosition = new Vector3(0.0f, 50.0f, -1000.0f);
				}));
			}
		}

		public void ShowAsPromote()
		{
			bar.SetActive(true);
			bar.instance.type = BuildingBar.ProgresType.BUILD;
			bar.instance.Reset();
		}

		public void Hide()
		{
			if (m_bar != null)
			{
				m_bar.SetActive(false);
			}
		}

		protected override void OnReleaseImpl()
		{
			Hide();
		}
	}
}
