/*
 * Arrow receiver on a building. It accepts building arrow instructions whose matcher matches this
 * Building's model, and skill arrow instructions whose skill the model has. It rejects every other
 * instruction, and ShouldShow returns true unconditionally.
 */
using UnityEngine;
using President.Models;
using President.Grid;
using President.Tutorial.Defs;
using President.Models.Defs;

namespace President.Tutorial
{
	public class BuildingArrowReceipter : TutorialArrowReceipter
	{
		public override bool Match(ArrowInstruction inst)
		{
			if(inst is ArrowOnBuildingInstruction)
			{
				return (inst as ArrowOnBuildingInstruction).matcher.Match(GetComponent<Building>().buildingModel);
			}
			if(inst is ArrowOnSkillBuildingInstruction)
			{
				return GetComponent<Building> ().buildingModel.HasAnySkill((inst as ArrowOnSkillBuildingInstruction).skill);
			}
			return false;
		}

		public override bool ShouldShow()
		{
			return true;
		}
	}
}
