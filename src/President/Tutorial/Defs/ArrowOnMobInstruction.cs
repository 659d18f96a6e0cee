/*
 * Arrow step aimed at a mob, referenced by id and resolved to its MobDef through the Def reference
 * when mob is read.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Models.Defs;
using President.Grid;

namespace President.Tutorial.Defs
{
	[DescribeAttribute("矢印/モブに出す")]
	[SubClassAttribute(TutorialInstructionType.ARROW_ON_MOB)]
	public class ArrowOnMobInstruction : ArrowInstruction
	{
		[SerializableField("mobId")]
		Def<MobDef>.Ref m_mob;
		public MobDef mob { get { return m_mob.Value; } }
	}

}
