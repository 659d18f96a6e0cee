/*
 * Arrow receiver on a building that accepts only balloon-arrow instructions whose matcher matches
 * this Building's model, and returns true from ShouldShow.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Grid;

namespace President.Tutorial
{
	public class BuildingBalloonReceipter : TutorialArrowReceipter
	{
		public override bool Match(ArrowInstruction inst)
		{
			return inst is ArrowOnBuildingBalloonInstruction && (inst as ArrowOnBuildingBalloonInstruction).matcher.Match(GetComponent<Building> ().buildingModel);
		}
		
		public override bool ShouldShow()
		{
			return true;
		}
	}
}
