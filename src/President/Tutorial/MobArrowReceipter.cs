/*
 * Arrow target on a mob that accepts an arrow-on-mob instruction only when the instruction's mob
 * equals the definition of this object's Mob component. It always asks to be shown.
 */
using UnityEngine;


using President;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;


using President.Tutorial.Defs;


namespace President.Tutorial {
	public class MobArrowReceipter : TutorialArrowReceipter {

        public override bool Match(ArrowInstruction inst)
        {
			ArrowOnMobInstruction mobInst = inst as ArrowOnMobInstruction;

            return mobInst != null && mobInst.mob == GetComponent< Mob >().def;
        }

		public override bool ShouldShow()
        {
            return true;
        }
	}
}
