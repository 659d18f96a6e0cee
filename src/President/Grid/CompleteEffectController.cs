using System;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Puts out the effect of a building's completion, and the small one of a tap on it.
	/// </summary>
	public class CompleteEffectController : BuildingHandler
	{
		[Serializable]
		public class Params
		{
			public GameObject completeEffect;
			public GameObject tapEffect;
		}

		public void ShotComplete()
		{
			Shot(parameters.completeEffectController.completeEffect);
		}

		public void ShotTapEffect()
		{
			Shot(parameters.completeEffectController.tapEffect);
		}

		void Shot(GameObject prefab)
		{
			if (prefab == null)
			{
				return;
			}
			var effect = (GameObject)Instantiate(prefab);
			effect.transform.parent = building.balloonRoot;
			effect.transform.localPosition = Vector3.zero;
		}
	}
}
