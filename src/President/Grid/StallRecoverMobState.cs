/*
 * Recovery from a stall: entry plays a sound and emits RECOVER_STALL, Move plays the scale
 * animation for 0.3 seconds, and the last step resets the scale, grants the message reward and
 * resumes driving.
 */
using UnityEngine;

namespace President.Grid {
	public class StallRecoverMobState : MobState {
		private const float ScaleUpTime = 0.3f;
		private float m_curScaleUpTime;

		public StallRecoverMobState() : base(){
		}
		
		public override void Enter ()
		{
			Singleton<SoundManager>.Current.PlaySE( "030_tap_engine_stall", -1f, 0f, false );
			
			Singleton<MobController>.Current.Emit( mob, MobController.MobEvent.Type.RECOVER_STALL );
		}
		
		public override void Move (float delta)
		{
			// The curve is sampled at the time before this frame's delta, so the first frame uses
			// 0; the reward comes on the first frame at or past 0.3 seconds.
			if (ScaleUpTime > m_curScaleUpTime) {
				mob.charactor.transform.localScale = Vector3.one * mob.ScaleUpAnimation.Evaluate( m_curScaleUpTime / ScaleUpTime );
				m_curScaleUpTime += delta;
			} else {
				mob.charactor.transform.localScale = Vector3.one;
				mob.message.GetReward();
				ChangeState<DriveMobState>();
			}
		}
		
		public override void Tap ()
		{
		}
	}
}
