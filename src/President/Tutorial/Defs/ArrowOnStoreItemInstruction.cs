/*
 * Arrow step aimed at a store item, with an optional land flag. It overrides Execute with an empty
 * body, so the base GenerateArrow call does not happen for this step.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Grid;
using President.Models.Defs;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.ARROW_ON_STORE_ITEM)]
	[DescribeAttribute("矢印/ストアアイテムに出す")]
	public class ArrowOnStoreItemInstruction : ArrowInstruction
	{
		[SerializableField("item")]
		[Optional]
		Def<StoreBuildingDef>.Ref m_item;
		public StoreBuildingDef item { get { return m_item.Value; } }

		[SerializableField("land")]
		[Optional()]
		bool m_land;
		public bool land { get { return m_land; }}

		public override void Execute(TutorialController controller)
		{
		}
	}
}
