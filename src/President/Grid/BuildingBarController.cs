using System;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Shows the building's progress bar above it: while it is being built (counting its build
	/// time down; once the time is up, the bar's complete button finishes it) and while it is being
	/// promoted.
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

		private bool m_constructing;

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			RefreshBuilding();
		}

		void Update()
		{
			if (m_constructing)
			{
				RefreshBuilding();
			}
		}

		/// <summary>
		/// Only the owner's (or a shared team) building under construction shows the bar.
		/// </summary>
		void RefreshBuilding()
		{
			var model = buildingModel;
			if (model == null || model.completed || model.toBePromoted || !isMineOrTeamsShared)
			{
				if (m_constructing)
				{
					m_constructing = false;
					Hide();
				}
				return;
			}
			if (!m_constructing)
			{
				m_constructing = true;
				bar.SetActive(true);
				bar.instance.type = BuildingBar.ProgresType.BUILD;
				bar.instance.Reset();
				bar.instance.CompleteButton.InjectHandler(building.Complete);
			}
			var elapsed = model.timeElapsedForCompletion;
			bar.instance.Progress.Total = (elapsed + model.buildingTimeRemainings).TotalSeconds;
			bar.instance.Progress.Current = elapsed.TotalSeconds;
			if (model.isCompletable && !bar.instance.IsComplete)
			{
				bar.instance.Complete();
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
			m_constructing = false;
			Hide();
		}
	}
}
