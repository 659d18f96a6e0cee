/*
 * Arrow target that accepts any arrow-on-grid instruction and always asks to be shown;
 * TutorialArrow places these arrows from the instruction's grid cell.
 */
using UnityEngine;


using President;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;


using President.Tutorial.Defs;


namespace President.Tutorial {
	public class GridArrowReceipter : TutorialArrowReceipter {

        public override bool Match(ArrowInstruction inst)
		{
			return (inst as ArrowOnGridInstruction) != null;
		}

		public override bool ShouldShow()
        {
            return true;
        }
	}
}
