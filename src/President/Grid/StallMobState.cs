/*
 * Breakdown state for driving mobs: it shows the stall effect and turns off the collider while the
 * mob stands still; Leave undoes all three, and a tap hands off to recovery.
 */
using UnityEngine;

namespace President.Grid {
	public class StallMobState : MobState {
		public StallMobState() : base(){
		}
		
		public override void Enter ()
		{
			mob.effect.showEffect = true;
			mob.mobEffect.SetActive(true);
			mob.collider.enabled = false;
			Singleton<SoundManager>.Current.PlaySE( "029_e_engine_stall", -1f, 0f, false );
		}
		public override void Leave ()
		{
			mob.effect.showEffect = false;
			mob.mobEffect.SetActive(false);
			mob.collider.enabled = true;
		}
		/// <summary>
		/// Doing nothing keeps the mob in place and its duration frozen.
		/// </summary>
		public override void Move (float delta)
		{
			;
		}

		public override void Tap ()
		{
			ChangeState<StallRecoverMobState>();
		}
	}
}
