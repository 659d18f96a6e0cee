using System;
using System.Collections;
using UnityEngine;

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
