/*
 * Execute queues a LEVEL_UP event on the controller and keeps that controller for Wait, so Execute
 * must run first. Wait then yields one frame at a time until four things hold: the controller has
 * no pending event, the main state is InGameState, the event queue is unlocked and no panel is
 * showing. The step finishes only after those checks pass, in that order.
 */
using UnityEngine;
using System.Collections;

using President.App;
using President.Models;
using President.Views;
using Core;


namespace President.Tutorial.Defs
{
	/**
	 * レベルアップチェック
	 */
	[Describe("UI/レベルアップのチェックと表示処理")]
	[SubClass(TutorialInstructionType.SHOW_LEVEL_UP_PANEL)]
	public class ShowLevelUpPanel : TutorialInstruction
	{
		//イベント実行時に必要な情報
		private TutorialController m_controller;


		public override void Execute(TutorialController controller)
		{
			m_controller = controller;
			
			controller.AddEvent(TutorialEventType.LEVEL_UP);
		}

		/**
		 * 待機
		 */
		public override IEnumerator Wait()
		{
			//フラグが立っているということは、イベントを実行するしなくてはいけないということ
			while (m_controller.HasEvent)
			{
				yield return 0;
			}
			
			//状態がInGameじゃなかったらはんていしない
			while (!(Main.Instance.GetCurrentState<Main>() is App.MainStates.InGameState))
			{
				yield return 0;
			}
			
			//排他されていない状態
			while (Main.Instance.eventQueue.IsLocked())
			{
				yield return 0;
			}
			
			//パネルが開いていたらチェックしない
			while (PanelManager.Instance.IsShowing)
			{
				yield return 0;
			}
			
			//レベルアップパネル表示はnext instructionを実行する流れから外れる
			DontWait();
		}

		private IEnumerator DontWait()
		{
			yield break;
		}
	}
}
