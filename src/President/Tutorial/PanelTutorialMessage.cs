/*
 * Shows one tutorial message in a speech box and can animate a controller character as the
 * speaker. Say sets the text using the panel's dontWait and isRight flags. When asked to speak, it
 * fades the character into a random speak motion and starts SetEndSpeak. That coroutine returns
 * the character to idling once the text has finished and the controller's voice clip has ended or
 * passed 90 percent of its length.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using President.Models;
using President.Models.Defs;
using President.Views;
using President.TalkChara;



namespace President.Tutorial {
	
	[DontLock]
	[DontUseBlur]
	[DontLockGridInput]
	[DontLockGameUI]
	public class PanelTutorialMessage : MonoBehaviour {

		[SerializeField] private TextSpeechBox m_text;

		public bool isRight{get;set;}
		public bool dontWait{get;set;}

		public void  SetPosition(Vector2 pos)
		{
			transform.position = pos;
		}
	
		public void  Say(MessagePresenter presenter, string msg, TutorialController controller, int slot, bool isSpeak, float weight)
		{		
			TalkerChange(presenter);
			m_text.SetText(msg, dontWait, isRight);

			if (isSpeak)
			{
				Speak(controller, slot, weight);
			}
		}

		/// <summary>
		/// Returns false when no speech is running; otherwise it skips the speech and returns true.
		/// </summary>
		public bool  SaySkip()
		{
			if ( m_text.isSpeech == false )
				return false;

			m_text.SkipSpeech();
			return true;
		}

		private void Speak(TutorialController controller, int slot, float weight)
		{
			var chara = controller.GetCharacter(slot);

			// A missing character or a missing Speak layer leaves the character untouched.
			if (chara == null)
			{
				return;
			}

			var layerIdx = chara.GetAnimationLayerIndex("Speak");

			if (!layerIdx.HasValue)
			{
				return;
			}

			chara.motionAnimator.SetBool("Idoling", false);
			chara.motionAnimator.SetLayerWeight(layerIdx.Value, weight);
			// Integer Random.Range excludes its upper bound, so this plays either EX_Speak001 or
			// EX_Speak002.
			chara.motionAnimator.CrossFade("EX_Speak00" + UnityEngine.Random.Range(1, 3).ToString(), 0.2f);
			StartCoroutine(SetEndSpeak(chara, controller.seHandle));
		}

		private IEnumerator SetEndSpeak( TalkChara.Character chara, SEHandle seHandle )
		{
			while(m_text.isSpeech)
			{
				yield return null;
			}

			// A null handle skips the voice wait, and a clip that is no longer playing ends it.
			while( seHandle != null )
			{
				var playingSe = Singleton<SoundManager>.Instance.GetPlayingSE(seHandle);
				if( playingSe == null || playingSe.Object == null )
					break;

				var seRate = playingSe.GetPlayTimeRate();
				if( seRate > 0.9f )
					break;

				yield return null;
			}

			chara.motionAnimator.SetBool("Idoling", true);
		}

		public void TalkerChange(MessagePresenter presenter)
		{
		}
	}
}
