/*
 * One-shot state that collects a tapped garbage mob: on entry it grants the message reward, sends
 * each "Sprite" renderer's texture to the game UI at the mob's on-screen spot and removes the mob,
 * so Move and Tap do nothing.
 */
using UnityEngine;

namespace President.Grid{
	public class GarbageThrowInMobState : MobState {
		
		public GarbageThrowInMobState() : base() {
		}

		public override void Enter ()
		{
			// Disabling the collider keeps the mob from taking more taps while it is being
			// removed.
			mob.collider.enabled = false;
			
			if (mob.message != null) {
				mob.message.GetReward();
			}
			
			foreach (MeshRenderer renderer in mob.GetComponentsInChildren<MeshRenderer>()) {
				if (renderer.gameObject.name != "Sprite") {
					continue;
				}
				
				if (renderer == null) {
					continue;
				}
				
				
				// The sound plays once for each matching renderer.
				Singleton<SoundManager>.Current.PlaySE( mob.def.soundFile, -1f, 0f, false );
				
				// Projects the mob through the grid camera to screen space, then back through the
				// GUI camera, so the shot starts where the mob appears; z is cleared at both
				// steps.
				Vector3 pos = SingletonBehaviour<GridCamera>.Instance.camera.WorldToScreenPoint(mob.transform.position);
				pos.z = 0;
				Vector3 uiPos = GameUI.Instance.GUICamera.ScreenToWorldPoint(pos);
				uiPos.z = 0;
				GameUI.Instance.ShotGarbage((Texture2D)renderer.sharedMaterial.mainTexture, uiPos );
			}
			
			
			// Removal comes last, after every step that reads the mob.
			Singleton<MobController>.Instance.RemoveMob(mob, true);
		}
		
		public override void Move(float delta)
		{
			
		}
		
		public override void Tap ()
		{
		}
	}
	
}
