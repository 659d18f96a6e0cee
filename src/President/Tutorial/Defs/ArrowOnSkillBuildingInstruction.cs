/*
 * Arrow step aimed at a building having the given passive skill, which BuildingArrowReceipter
 * checks with the model's HasAnySkill.
 */
using UnityEngine;
using President.Models.Defs;
using President.Tutorial.Defs;
using President.Grid;
using President.Models;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.ARROW_ON_SKILL_BUILDING)]
	[DescribeAttribute("矢印/フィールド上の特定のスキルを持つ建物に出す")]
	public class ArrowOnSkillBuildingInstruction : ArrowInstruction
	{
		[SerializableField("skill")]
		PassiveSkillType m_skill;
		public PassiveSkillType skill { get { return m_skill; } }
	}
}
