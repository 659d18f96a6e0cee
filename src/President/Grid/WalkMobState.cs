/*
 * Default walking state: it moves the mob along its path at its speed, eases turns larger than 5
 * degrees over 0.3 seconds, plays a scale-up animation when a state resets its timer, pauses as
 * IdolMobState while the message detail shows and starts running on tap.
 */
using UnityEngine;

namespace President.Grid{
	public class WalkMobState : MobState {
		protected float LastAngle;
		protected float ScaleUpTime = 0.3f;
		/// <summary>
		/// Starts above ScaleUpTime, so no scale-up plays until a state sets it to 0.
		/// </summary>
		protected float CurScaleUpTime = 0.5f;
		protected float RotateTime = 0.3f;
		protected float CurRotateTime = 0.3f;
		/// <summary>
		/// MaxValue marks that no angle is known yet, so the first move snaps straight to the path
		/// angle.
		/// </summary>
		protected float CurAngle = float.MaxValue;
		
		public WalkMobState() : base () {
		}
		
		
		public override void Enter ()
		{
			if (mob.anime != null) {
				mob.anime.Play("walk");
			}
		}
		
		public override void Move(float delta)
		{
			if (mob.message != null && mob.message.showDetail) {
				ChangeState<IdolMobState>();
				return;
			}
			
			mob.duration += delta;
			
			base.Move( delta );
			
			MovePos(delta);
		}
		
		protected void MovePos(float delta)
		{
			float foundAngle;
			Vector3 foundPos;
			mob.movement.MovePosition( delta * mob.speed, true, out foundPos, out foundAngle );
			mob.transform.localPosition = foundPos;
			
			if( CurAngle.Equals(float.MaxValue) ){ // init at
				LastAngle = foundAngle;
				CurAngle = foundAngle;
				mob.Roate(CurAngle);
			}else if (Mathf.Abs(foundAngle - CurAngle) > 5f ) { // compare
				CurRotateTime = 0;
				LastAngle = CurAngle;
				CurAngle = foundAngle;
			}
			
			if (RotateTime > CurRotateTime ) {
				CurRotateTime += delta;
				// LerpAngle turns the short way round, so going from 350 to 10 eases through 0.
				float value = Mathf.LerpAngle(
					LastAngle,
					CurAngle,
					Mathf.Clamp01( CurRotateTime / RotateTime )
					);
				
				mob.Roate( value );
			}
			
			if (ScaleUpTime > CurScaleUpTime ) {
				CurScaleUpTime += delta;
				// Scales to the def's percentage times the curve, e.g. a scale of 150 and a curve
				// value of 1 give 1.5.
				mob.charactor.transform.localScale = Vector3.one * (mob.def.scale / 100f) * mob.ScaleUpAnimation.Evaluate(Mathf.Clamp01( CurScaleUpTime / ScaleUpTime ));
			}
		}
		
		public override void Tap ()
		{
			ChangeState<RunMobState>();
		}
	}
}
