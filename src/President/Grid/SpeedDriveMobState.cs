/*
 * Speed burst for driving mobs: for 3 seconds speed follows a curve and taps are ignored, then
 * normal driving resumes and Leave restores the default speed.
 */
using UnityEngine;

namespace President.Grid{
	public class SpeedDriveMobState : DriveMobState {
		private float m_time;
		private float m_duration = 3f;
		public SpeedDriveMobState() : base(){
		}

		public override void Enter ()
		{

			// Skips DriveMobState's walk animation; zero restarts the scale-up animation.
			CurScaleUpTime = 0;
			
			Singleton<SoundManager>.Current.PlaySE( mob.def.soundFile, -1f, 0f, false );
		}

		public override void Leave ()
		{
			mob.speed = mob.def.speed;
		}

		public override void Move (float delta)
		{
			m_time += delta;
			if (m_time >= m_duration) {
				ChangeState<DriveMobState>();
				return;
			}
			// A curve value v gives a factor of (v − 1) × 5 + 1, e.g. 1.2 becomes 2 and 1 keeps
			// the base speed.
			mob.speed = mob.def.speed * ( (mob.ScaleUpAnimation.Evaluate( m_time / m_duration ) - 1) * 5 + 1 );
			base.Move (delta);
		}

		public override void Tap ()
		{
		}
	}
}
