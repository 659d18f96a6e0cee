using System;
using System.Collections;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Shows people going into or out of a building; PopulationVisualizationController counts a
	/// change as done once isComplete.
	/// </summary>
	public class PopulationVisualizer : BuildingHandler
	{
		[Serializable]
		public class Params
		{
			public float duration = 1f;
		}

		/// <summary>
		/// Bumped by each request, so an older show does not end a newer one.
		/// </summary>
		public int context { get; set; }

		public bool isComplete { get; private set; }

		public override bool IsCapableFor(IBuildingModel model)
		{
			return model is BuildingModel;
		}

		/// <summary>
		/// The people stored for the UI against the building's people now: a change is shown.
		/// </summary>
		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			var from = buildingModel.last.currentPeople;
			buildingModel.Store();
			SingletonBehaviour<PopulationVisualizationController>.Instance.RequestVisualize(this, from, buildingModel.last.currentPeople);
		}

		public void Shot(int count)
		{
			isComplete = false;
			StartCoroutine(Wait(context));
		}

		IEnumerator Wait(int current)
		{
			yield return new WaitForSeconds(parameters.populationVisualizer.duration);
			if (current == context)
			{
				isComplete = true;
			}
		}
	}
}
