/*
 * Arrow step aimed at a store category group, stored as a Def reference and resolved to its
 * StoreCategoryGroupDef when group is read.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Models.Defs;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.ARROW_ON_STORE_CATEGORY)]
	[DescribeAttribute("矢印/ストアカテゴリに出す")]
	public class ArrowOnStoreCategoryInstruction : ArrowInstruction
	{
		[SerializableField("group")]
		Def<StoreCategoryGroupDef>.Ref m_group;
		public StoreCategoryGroupDef group { get { return m_group.Value; } }
	}
}
