/*
 * Tutorial step whose Execute starts the promotion coroutine on the controller and whose Wait
 * yields that coroutine. Anything waiting on Wait therefore resumes only after the panel's OK is
 * pressed.
 */
using System.Collections;
using UnityEngine;
using President.ViewModels;
using President.Views;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.SHOW_PROMOTION)]
	[DescribeAttribute("昇格演出")]
	public class EnterPromotionStateInstruction : TutorialInstruction
	{
		YieldInstruction m_process = null;
		public override void Execute(TutorialController controller)
		{
			m_process = controller.StartCoroutine(ShowPromotion());
		}

		public override IEnumerator Wait()
		{
			yield return m_process;
		}

		IEnumerator ShowPromotion ()
		{
			// Pushes the sound state before showing the panel and pops it after hiding, so the two
			// calls must stay paired.
			SoundManager.I.Push();
			var vm = new PromotionTutorialViewModel();
			var isOk = false;
			vm.OnOk += () => 
			{
				isOk = true;
			};

			PanelPromotionTutorial panel = SingletonBehaviour<PanelManager>.Instance.Show<PanelPromotionTutorial>("PromotionTutorialPanel", vm);

			// Polls once a frame until the view model's OnOk handler sets isOk.
			while(!isOk)
			{
				yield return 0;
			}
			panel.Hide();
			SoundManager.I.Pop();
		}

	}
}
