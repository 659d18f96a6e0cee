/*
 * Arrow step aimed at the UI element identified by its serialized TutorialUIType target.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Grid;

namespace President.Tutorial.Defs
{
	[DescribeAttribute("矢印/UIに出す")]
	[SubClassAttribute(TutorialInstructionType.ARROW_ON_UI)]
	public class ArrowOnUIInstruction : ArrowInstruction
	{
		[SerializableField("target")]
		TutorialUIType m_target;
		public TutorialUIType target { get { return m_target; } }
	}

}
