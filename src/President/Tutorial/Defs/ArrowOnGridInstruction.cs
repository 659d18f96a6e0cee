/*
 * Arrow step aimed at a grid cell; the serialized two-element list becomes pos, so [3, 5] yields
 * Vector2(3, 5).
 */
using UnityEngine;
using President.Tutorial.Defs;
using System.Collections.Generic;
using President.Grid;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.ARROW_ON_GRID)]
	[DescribeAttribute("矢印/マスの上に矢印をだす")]
	public class ArrowOnGridInstruction : ArrowInstruction
	{
		[SerializableField("grid","マス")]
		List<float> m_pos = new List<float> (){ 0.0f,0.0f };
		public Vector2 pos { get { return new Vector2(m_pos[0],m_pos[1]); } }
	}

}
