/*
 * Reports which skill target type a building's active skill uses, or NONE when its definition has
 * no active skill.
 */
namespace President.Models
{
	public static class BuildingModelExtentions
	{
		public static SkillTargetType GetSkillTargetType(this BuildingModel building)
		{
			var activeSkill = building.def.activeSkill;
			
			if (activeSkill == null)
			{
				return SkillTargetType.NONE;	
			}
			return activeSkill.skillTargetType;
		}
	}
}
