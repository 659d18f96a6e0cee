/*
 * Walking state for animal mobs that moves them each frame and enters the capture state when
 * tapped, but only while a message is attached.
 */
using UnityEngine;

namespace President.Grid{
	public class AnimalMobWalkState : WalkMobState {
		public AnimalMobWalkState() : base(){
		}

		/// <summary>
		/// Skips WalkMobState.Move, so an open message detail never pauses this mob as
		/// IdolMobState.
		/// </summary>
		public override void Move (float delta)
		{
			mob.duration += delta;
			
			MovePos(delta);
		}

		public override void Tap ()
		{
			if (mob.message != null){
				ChangeState<AnimalMobCaptureState>();
			}
		}
	}
}
