/*
 * Staying state that plays the "thinking" animation on entry; movement and taps come from
 * StayMobState.
 */
using UnityEngine;

namespace President.Grid {
	public class RequestMissionMobState : StayMobState {
		public RequestMissionMobState() : base(){
		}

		public override void Enter ()
		{
			if (mob.anime != null) {
				mob.anime.Play("thinking");
			}
		}
	}
}
