/*
 * Arrow step aimed at a building's balloon, identified by a serialized matcher that
 * BuildingBalloonReceipter tests against its building.
 */
using President.Grid;
using President.Models;
using President.Tutorial.Defs;
using UnityEngine;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.ARROW_ON_BUILDING_BALLOON)]
	[DescribeAttribute("矢印/フィールド上の建物のバルーンに出す")]
	public class ArrowOnBuildingBalloonInstruction : ArrowInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher;
		public BuildingMatcher matcher { get { return m_matcher; } }
	}
}
