/*
 * Base for arrow steps: Execute hands the instruction to the controller's GenerateArrow, and
 * subclasses add what the arrow targets.
 */
using UnityEngine;
using President.Tutorial.Defs;
using System.Collections.Generic;
using President.Grid;

namespace President.Tutorial.Defs
{
	public abstract class ArrowInstruction : TutorialInstruction
	{
		[SerializableField("offset")]
		[Optional]
		protected List<float> m_offset = new List<float> (){ 0.0f,0.0f };
		
		public Vector3 offset
		{
			get
			{
				// Reads the first two entries as x and y with z fixed at 0.
				return new Vector3(m_offset[0],m_offset[1],0.0f);
			}
		}
		
		public override void Execute(TutorialController controller)
		{
			controller.GenerateArrow(this);
		}
	}
}
