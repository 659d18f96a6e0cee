/*
 * Walking state for hunt mobs that moves and turns them each frame with no detail check, easing or
 * scale-up, and ignores taps.
 */
using UnityEngine;

namespace President.Grid{
	public class HuntMobWalkState : WalkMobState {
		public HuntMobWalkState() : base(){
		}

		public override void Move (float delta)
		{
			mob.duration += delta;
			
			MovePos(delta);
		}

		/// <summary>
		/// Hides WalkMobState.MovePos, so Move here calls this version: the mob snaps to a new
		/// angle at once, and only when it differs from the last one.
		/// </summary>
		new protected void MovePos (float delta)
		{
			float foundAngle;
			Vector3 foundPos;
			
			mob.movement.MovePosition( delta * mob.speed, true, out foundPos, out foundAngle );
			mob.transform.localPosition = foundPos;
			
			if (!foundAngle.Equals(LastAngle)) {
				mob.Roate(foundAngle);
			}
			
			LastAngle = foundAngle;
		}

		public override void Tap ()
		{
		}
	}
}
