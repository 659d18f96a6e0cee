/*
 * Arrow target for store categories whose Match rejects every instruction; ShouldShow always
 * returns true.
 */
using UnityEngine;


using President;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;


using President.Tutorial.Defs;


namespace President.Tutorial {
	public class StoreCategoryArrowReceipter : TutorialArrowReceipter {

        public override bool Match(ArrowInstruction inst)
        {
            return false;
        }

		public override bool ShouldShow()
        {
            return true;
        }
	}
}
