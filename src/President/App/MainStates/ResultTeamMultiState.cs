/*
 * Shows a team match's result: on entry it drops pending actions, clears a controller singleton,
 * locks the UI and grid input, and fetches the result. Debug or pseudo sessions skip the server
 * and build a dummy from the users of teams 1 and 2. ShowResult runs the reward panel's steps in
 * order, and the panel's OK either finishes the pseudo tutorial or hides the panel and starts the
 * result facade. OnFinishResult later closes open panels, pops the sound pushed by ShowLogo, and
 * sends a message. It then waits up to 30 s for that message before going to single play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core;
using President;
using President.Grid;
using President.Models;
using President.Networking;
using President.Models.Defs;
using President.Models.Apis;
using President.Models.Apis.MultiPlay;
using President.Tutorial;
using President.ViewModels;

namespace President.App.MainStates
{
	public class ResultTeamMultiState : PlayingState {

		/// <summary>
		/// Set through SetDebug, and when true the server call is replaced by a dummy result.
		/// </summary>
		bool m_debug = false;

		FinishTeamMultiModel m_finishModel;
		PanelResultTeamMulti m_rewardPanel;
		/// <summary>
		/// Holds the action from the message sent in OnFinishResult, and WaitForFinish polls its
		/// state.
		/// </summary>
		PresidentAction m_leaveMsg;

		public void SetDebug(bool debug) {
			m_debug = debug;
		}

		protected override void EnterImpl() {
			ActionSender.Instance.DiscardAll();
			
			Singleton<AttackerController>.Current.CleanUp();

			gameUI.Lock();
			gameUI.viewModel.OnFinishResult += OnFinishResult;

			facade.StartNormal();
			
			LockExtensions.Lock(GridInput.Instance);

			RequestResult();
		}

		protected override void LeaveImpl() {
			if (gameUI != null) {
				gameUI.Unlock();
				gameUI.viewModel.OnFinishResult -= OnFinishResult;
			}
		}

		public override void OnBack() {}

		protected void RequestResult() {
			// Pseudo sessions share the debug path, so they never call the team finish API.
			if (m_debug || Session.current.isPseudo) {
				OnGetResultDebug(null);
			} else {
				Native.TrackAdjustShowdown();
				ProcessApi<FinishTeamMultiModel>(new President.Models.Apis.MultiPlay.FinishTeam(Session.current.resultUsers), OnGetResult);
			}
		}

		protected void OnGetResultDebug(FinishModel dummy) {
			LockExtensions.Unlock(GridInput.Instance);
			// 結果取得
			if (isActiveState == true) {
				// 結果報酬モデル
				var list = new List<UserModel>();
				list.AddRange(Session.current.TeamUsers(1));
				list.AddRange(Session.current.TeamUsers(2));
				m_finishModel = FinishTeamMultiModel.CreateDummy(list, 1);

				// 結果
				StartCoroutine(ShowResult());
			}
		}

		protected void OnGetResult(FinishTeamMultiModel finish) {
			LockExtensions.Unlock(GridInput.Instance);
			// 結果取得
			if (isActiveState == true) {
				// 結果報酬モデル
				m_finishModel = finish;

				// 結果
				StartCoroutine(ShowResult());

				// 退席者にメッセージ
				SendLeaveMessage(finish);
			}
		}

		private void SendLeaveMessage(FinishTeamMultiModel finish) {
			// An offline user who resolves to null in the current session gets no message, and
			// each one who resolves gets a message with their name.
			foreach (var offlineUser in finish.offlineUsers) {
				var user = offlineUser.GetValue(Session.current);
				if (user != null) {
					SocialSendMessageExtensions.SendMessageToFriend(Session.current.user, string.Format(ConstantsDef.Instance.teamMultiLeaveMessage, user.name), true);
				}
			}
		}

		/// <summary>
		/// Each step waits for the previous one: title, models, outcome, reward, rating, then buttons.
		/// </summary>
		private IEnumerator ShowResult() {
			var reward = new ResultTeamMultiViewModel(m_finishModel);
			reward.OnOk = OnOk;
			m_rewardPanel = panels.Show<PanelResultTeamMulti>("PvPResultTeamMultiPanel", reward);
			m_rewardPanel.SetModels( m_finishModel );
			
			yield return StartCoroutine(ShowLogo());
			yield return StartCoroutine(ShowVisitor());
			yield return StartCoroutine(ShowResultAnim());
			yield return StartCoroutine(ResultReward());
			yield return StartCoroutine(ResultRate());
		}

		/// <summary>
		/// ロゴを表示
		/// </summary>
		private IEnumerator ShowLogo() {
			// This Push is paired with the Pop in OnFinishResult or in OnOk's pseudo path.
			global::Singleton<SoundManager>.Current.Push();
			global::Singleton<SoundManager>.Current.PlaySE("011_jingle_pvpresult", -1f, 0f, loop: false );
			yield return StartCoroutine(m_rewardPanel.AppearTitle());
			global::Singleton<SoundManager>.Current.PlayBGM("03_cty_bgm_PvPresult");
		}

		/// <summary>
		/// visitor の出現
		/// </summary>
		private IEnumerator ShowVisitor() {
			yield return StartCoroutine(m_rewardPanel.AppearModels());
		}

		/// <summary>
		/// 勝敗表示
		/// </summary>
		private IEnumerator ShowResultAnim() {
			// 勝敗表示完了
			yield return StartCoroutine(m_rewardPanel.AppearResult());

			for(;;) {
				// A click continues, except in a pseudo session while the tutorial is still
				// processing.
				if (Input.GetMouseButtonDown(0) && ( !Session.current.isPseudo || TutorialController.Instance.processing == false )) {
					break;
				}
				yield return null;
			}
		}

		/// <summary>
		/// 報酬の出現を待つ
		/// </summary>
		protected IEnumerator ResultReward() {
			// 結果　報酬
			yield return StartCoroutine(m_rewardPanel.AppearReward());
		}

		/// <summary>
		/// 豆プレゼント表示
		/// </summary>
		protected IEnumerator ResultRate() {
			bool process = false;
			m_rewardPanel.RemoveRewardAndAppearRate( () => {
				process = true;
			} );
			while (!process) {
				yield return null;
			}
			// Buttons appear only after the rate callback fires.
			m_rewardPanel.AppearButtons();
		}

		private void OnFinishResult()
		{
			gameUI.Lock();
			// The match's panels left open (a buyout's result) close with it: none stays over the own city.
			while (Views.PanelManager.Instance.HideShowingPanel(null)) {}

			Singleton<SoundManager>.Current.Pop();

			// メッセージ送信
			UserModel l_user = Session.current.user;
			// Unlike SendLeaveMessage, this message names the local user.
			m_leaveMsg = SocialSendMessageExtensions.SendMessageToFriend( l_user, string.Format(ConstantsDef.Instance.teamMultiLeaveMessage, l_user.name), true);

			//閉じる時はソケットを抜ける
			StartCoroutine (WaitForFinish());
		}

		IEnumerator WaitForFinish () {
			// When the send returned null, it goes straight to single play.
			if (m_leaveMsg != null) {
				// Waits until the message leaves INITIALIZED, giving up after 30 s.
				yield return UnityUtils.WaitUntilOrTimeout( this, () => {
					return m_leaveMsg.state != ActionBase.Status.INITIALIZED;
				}, 30.0f );
			}

			FinishAll();
		}

		void FinishAll() {
			GoToSingle();
		}

		protected void OnOk() {
			if (Session.current.isPseudo) {
				// The tutorial finish is sent to the server first, and sound, multiplay and single
				// play are handled only in its callback, with the panel left shown.
				ProcessApi<None>(new FinishPvpTutorial(), none => {
					Singleton<SoundManager>.Current.Pop();
					MultiPlayManager.Instance.Release();
					manager.SinglePlayStart();
				});
				return;
			}
			// In a normal session the panel is removed and the facade's result flow takes over,
			// and OnFinishResult runs later.
			m_rewardPanel.Cleanup();
			panels.Hide(m_rewardPanel);
			gameUI.Unlock();
			facade.StartResult();
		}

		/// <summary>
		/// Any API error reboots the app.
		/// </summary>
		protected override void HandleError( Error error ) {
			Main.Instance.Reboot();
		}
	}
}
