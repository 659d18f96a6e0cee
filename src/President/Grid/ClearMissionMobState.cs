/*
 * Staying state that plays the "waveHand" animation on entry instead of idle; movement and taps
 * come from StayMobState.
 */
using UnityEngine;

namespace President.Grid {
	public class ClearMissionMobState : StayMobState {
		public ClearMissionMobState() : base() {
		}

		public override void Enter ()
		{
			if (mob.anime != null ) {
				mob.anime.Play ("waveHand");
			}
		}
	}
}
