/*
 * Flee state entered on tap: the mob reverses along its path at triple speed for 3 seconds, then
 * walks again.
 */
using UnityEngine;

namespace President.Grid {
	public class RunMobState : WalkMobState {
		/// <summary>
		/// Counts down in Move; a tap while running re-enters this state through the inherited Tap,
		/// reversing again and restarting at 3.
		/// </summary>
		protected float Duration = 3f;
		
		public RunMobState() : base(){

		}

		public override void Enter ()
		{
			mob.movement.Back();
			mob.speed = mob.def.speed * 3;
			
			Singleton<SoundManager>.Current.PlaySE(mob.def.soundFile, -1f, 0, false);
			
			// Restarts the scale-up animation run by WalkMobState.MovePos.
			CurScaleUpTime = 0;
			if (mob.anime != null) {
				mob.anime.Play("run");
			}
		}

		public override void Leave ()
		{
			mob.speed = mob.def.speed;
		}
		public override void Move(float delta)
		{
			base.Move(delta);
			Duration -= delta;
			
			if ( Duration <= 0) {
				ChangeState<WalkMobState>();
			}
		}
	}
}
