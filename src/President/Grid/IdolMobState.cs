/*
 * Idle state held while the mob's message detail is shown; it plays the idle animation and goes
 * back to walking once the detail closes.
 */
using UnityEngine;

namespace President.Grid {
	public class IdolMobState : MobState {
		public IdolMobState() : base() {
		}

		public override void Enter ()
		{
			if (mob.anime != null) {
				mob.anime.Play("idle");
			}
		}

		public override void Move (float delta)
		{
			// Mirrors the check in WalkMobState.Move, so the two states toggle on showDetail.
			if (mob.message != null && !mob.message.showDetail) {
				ChangeState<WalkMobState>();
			}
		}
	}
}
