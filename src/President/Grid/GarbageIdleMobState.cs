/*
 * Idle state for garbage mobs: it flashes the mob while active, drifts it along its movement path
 * and hands off to the throw-in state when tapped.
 */
using UnityEngine;

namespace President.Grid{
	public class GarbageIdleMobState : MobState {
		float timer;

		public GarbageIdleMobState() : base() {
		}
		public override void Enter ()
		{
			mob.Flash();
		}

		public override void Move(float delta)
		{
			float foundAngle;
			Vector3 foundPos;
			
			// Unlike WalkMobState, the returned angle is ignored, so the mob never turns here.
			mob.movement.MovePosition( delta * mob.speed, true, out foundPos, out foundAngle );
			mob.transform.localPosition = foundPos;
			
			mob.duration += delta;
		}
		
		public override void Tap ()
		{
			ChangeState<GarbageThrowInMobState>();
		}
		/// <summary>
		/// Every exit, including the tap hand-off, ends the flash started in Enter.
		/// </summary>
		public override void Leave ()
		{
			mob.StopFlash();
			
			base.Leave ();
		}
		
	}
}
