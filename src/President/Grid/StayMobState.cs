/*
 * Standing variant of WalkMobState that plays the idle animation on entry, ignores taps and keeps
 * the inherited Move.
 */
using UnityEngine;

namespace President.Grid {
	public class StayMobState : WalkMobState {
		public StayMobState() : base(){
		}

		public override void Enter ()
		{
			if (mob.anime != null) {
				mob.anime.Play("idle");
			}
			
		}
		public override void Tap ()
		{
		}

	}
}
