/*
 * Arrow step aimed at a field building chosen by a serialized matcher, which
 * BuildingArrowReceipter tests against its own building's model.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Grid;
using President.Models;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.ARROW_ON_BUILDING)]
	[DescribeAttribute("矢印/フィールド上の建物に出す")]
	public class ArrowOnBuildingInstruction : ArrowInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher;
		public BuildingMatcher matcher { get { return m_matcher; } }
	}

}
