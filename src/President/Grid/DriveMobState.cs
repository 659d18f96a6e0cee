/*
 * Driving state for vehicle mobs: tapping starts a speed burst, and a mob carrying a stall message
 * breaks down once its duration passes 5 seconds.
 */
using UnityEngine;

namespace President.Grid {
	public class DriveMobState : WalkMobState {
		public DriveMobState() : base(){
		}

		public override void Move (float delta)
		{
			if (mob.message != null && mob.message.model.type == Models.Defs.FeelingType.STALL){
				// Fires only on the frame that crosses 5 seconds; duration is advanced here
				// because base.Move, which would add it, is skipped.
				if (mob.duration < 5f && mob.duration + delta > 5f){
					mob.duration += delta;
					ChangeState<StallMobState>();
					return;
				}
			}
			
			base.Move (delta);
		}

		public override void Tap ()
		{
			ChangeState<SpeedDriveMobState>();
		}
	}
	
}
