/*
 * Walking state that, on frames where the mob did not move, shrinks an enlarged character back
 * toward normal size and now and then restarts the scale-up animation.
 */
using UnityEngine;

namespace President.Grid{
	public class CircleMobState : WalkMobState {
		public CircleMobState() : base(){
		}

		public override void Enter ()
		{
			base.Enter ();

			// Zero restarts WalkMobState's scale-up animation on the first moves.
			CurScaleUpTime = 0;
		}

		public override void Move (float delta)
		{
			Vector3 prevPos =  mob.transform.localPosition;
			
			base.Move(delta);

			if (prevPos == mob.transform.localPosition) {
				// Each still frame keeps a fifth of the excess over one, e.g. a scale of 2 becomes
				// 1.2.
				if (mob.charactor.transform.localScale.x > 1){
					mob.charactor.transform.localScale = Vector3.one
						+ (mob.charactor.transform.localScale - Vector3.one) / 5;
				}

				// Once the last scale-up has run its full time, each still frame has a 10% chance
				// to restart it.
				if (ScaleUpTime <= CurScaleUpTime && Random.Range (0f, 1f) < 0.1f){
					CurScaleUpTime = 0;
				}
			}
			
		}
	}
}
