/*
 * Result step of the offline tutorial. Pending actions are discarded on entry and the ranking is
 * computed locally. An optional completion scene is played, then a FinishModel marked as tutorial
 * goes to OnCompleteFinish. Leaving unsets the default time provider.
 */
using President.Models;

namespace President.App.MainStates
{
	using Core;
	using President.Models.Actions;
	using President.Models.Apis.MultiPlay;
	using President.Models.Future;
	using System;
	using System.Linq;
	using UnityEngine;
	using Object = UnityEngine.Object;

	public class PseudoResultState : ResultState
	{
		private UserModel[] m_ranked;

		public PseudoResultState()
		{
		}

		/// <summary>
		/// Null when the session's source login model isn't a PseudoLoginModel.
		/// </summary>
		private PseudoLoginModel login { get { return Session.current.sourceLoginModel as PseudoLoginModel; } }

		protected override void EnterImpl()
		{
			InjectableSingletonBehaviour<ActionSender, IActionSender>.Instance.DiscardAll();
		}

		protected override void LeaveImpl()
		{
			President.TimeProvider.UnsetDefaultProvider();
		}

		protected override void RequestResult()
		{
			// このオフラインチュートリアル中ではスタッフを配置しないように、
			// スタッフランキングは現在のスタッフ数で確定し、
			// さらにタイムライン君に送るデータには含めないようにします
			m_ranked = Session.current.allUsers.GetRanked(RankCalculator.comparison).ToArray();

			// オフラインチュートリアルでは、完成シーンを必ず演出させる
			if (login.hasScene) {
				CompleteScene();
			}
			else {
				Complete();
			}
		}

		private void CompleteScene()
		{
			var scene = login.scene;
			// スタッフ獲得カウンタを回すためにユーザーキューへ入れる
			var user = SingletonBehaviour<Main>.Instance.loginUserModel;
			Session.current.PushUser(user);
			UserActionExecutions.Execute(
				SingletonBehaviour<Main>.Instance.loginUserModel,
				new CompleteSceneAction(scene)
			);
			// 完了演出を挟んで勝敗の演出プレビューを表示
			UnityUtils.InvokeAfterCoroutine(
				this,
				StartCoroutine(Session.current.executor.WaitForActionsComplete()),
				Complete
			);
		}

		private void Complete()
		{
			// Uses the ranking stored by RequestResult, so RequestResult must run first.
			var body = new FinishModel(m_ranked, Session.current.user.rank);
			body.isTutorial = true;
			this.OnCompleteFinish(body);
		}
	}
}
