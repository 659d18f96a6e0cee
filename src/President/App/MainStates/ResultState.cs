/*
 * Shows a match's result screen: on entry it drops pending actions, locks the game UI and grid
 * input, and asks the server for the finish result. OnCompleteFinish stores the result in
 * m_finish, but only while the state is still active, and then opens the podium. A coroutine
 * creates the visitors one at a time, then animates the podium, the reward and the rating. After
 * that it hides the podium and shows the ranking panel, or returns to single play for a tutorial.
 * LeaveImpl destroys every visitor collected in visitorList and unhooks OnFinishResult.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;
using President;
using President.Grid;
using President.Models;
using President.Networking;
using President.ViewModels;
using President.Models.Apis.MultiPlay;

namespace President.App.MainStates {
	public class ResultState : PlayingState {

		/// <summary>
		/// Set once by OnCompleteFinish, and every later step reads its ranks and outcome.
		/// </summary>
		private FinishModel m_finish;
		private PanelResultPodium m_podiumPanel;
		private PanelPvPResultRanking m_rankingPanel;
		/// <summary>
		/// Set by the podium's OK callback, and read only after 0.7 s to end the wait on a win that
		/// scored.
		/// </summary>
		private bool isSkip = false;
		private List<Visitor> visitorList = new List<Visitor>();

		protected override void EnterImpl() {
			ActionSender.Instance.DiscardAll();

			gameUI.Lock();
			gameUI.viewModel.OnFinishResult += OnFinishResult;

			facade.StartNormal();

			LockExtensions.Lock(GridInput.Instance);

			RequestResult();
		}

		protected virtual void RequestResult() {
			Native.TrackAdjustShowdown();
			ProcessApi<FinishModel>(new Finish(Session.current.resultUsers), OnCompleteFinish);
		}

		protected override void LeaveImpl() {
			foreach (var visitor in visitorList) {
				if (visitor == null) continue;
				UnityEngine.Object.Destroy(visitor.gameObject);
			}
			visitorList.Clear();

			if (m_rankingPanel != null) {
				m_rankingPanel.Cleanup();
			}

			if (gameUI != null) {
				gameUI.Unlock();
				gameUI.viewModel.OnFinishResult -= OnFinishResult;
			}
		}

		public override void OnBack() {}

		protected void OnCompleteFinish(FinishModel finish) {
			LockExtensions.Unlock(GridInput.Instance);
			// A response that arrives after the state was left is dropped, but grid input is
			// unlocked either way.
			if (isActiveState == true) {
				m_finish = finish;
				// 結果報酬モデル
				ShowPodium();
			}
		}

		private void ShowPodium()
		{
			var podiumModel = new ResultPodiumViewModel(m_finish.ranks);
			podiumModel.OnOk += () => isSkip = true;
			m_podiumPanel = panels.Show<PanelResultPodium>("PvPResultPodiumPanel", podiumModel);
			// The window stays hidden while the visitors load, and Appear shows it later.
			m_podiumPanel.window.SetActive(false);
			StartCoroutine(_LoadVisitors());
		}

		private IEnumerator _LoadVisitors()
		{
			foreach (var it in m_finish.ranks)
			{
				bool isActive = false;
				// Ranks start at 1 and slots at 0, so rank 1 goes to slot 0.
				var x = it.rank - 1;
				m_podiumPanel.CreateVisitor(x, it, (visitor, holder, e) => {
					visitor.stateManager.Enter<VisitorIdle>();
					visitorList.Add(visitor);
					isActive = true;
				} );

				// Creation finishes in a callback, so each visitor is awaited before the next
				// starts, which keeps visitorList in the order of m_finish.ranks.
				while (isActive == false) {
					yield return null;
				}
			}

			// A pseudo session stops here, so the podium never appears and this coroutine never
			// reaches OnPodiumFinish.
			if (Session.current.isPseudo) {
				yield break;
			}

			// The podium's figures rise with their names and people, the rank, the rewards and the rating.
			m_podiumPanel.SetModels(m_finish, visitorList.ToArray());
			bool appeared = false;
			m_podiumPanel.Appear(() => appeared = true);
			while (appeared == false) {
				yield return null;
			}

			float start = Time.time;
			const float duration = 0.7f;
			// Example: a win with score 50 holds the loop past 0.7 s until OK sets isSkip, and the
			// stands don't scale up until then. A loss scales them up every frame for 0.7 s.
			var waitReward = (m_finish.result == GameDef.ResultStatus.Win && m_finish.score > 0);
			while (Time.time - start < duration || waitReward) {
				if (Time.time - start >= duration && isSkip) {
					waitReward = false;
				}

				yield return null;
				if (waitReward) {
					continue;
				}

				m_podiumPanel.ScaleUpStandVisitors();
			}

			yield return StartCoroutine(_ResultReward());
			yield return StartCoroutine(_ResultRate());
			OnPodiumFinish();
		}

		private IEnumerator _ResultReward() {
			bool shown = false;
			m_podiumPanel.AppearReward(() => shown = true);

			while (shown == false) {
				yield return null;
			}
			float elapsed = 0f;
			const float duration = 2f;
			// Ends after 2 s or on a click, whichever comes first.
			while (elapsed < duration && Input.GetMouseButtonDown(0) == false) {
				elapsed += Time.deltaTime;
				yield return null;
			}
		}

		private IEnumerator _ResultRate() {
			bool rated = false;
			m_podiumPanel.RemoveRewardAndAppearRate(() => rated = true);
			while (rated == false) {
				yield return null;
			}
			// There is no timeout, so the rating stays until the player clicks.
			while (Input.GetMouseButtonDown(0) == false) {
				yield return null;
			}
		}

		private void OnInfo()
		{
			gameUI.Unlock();
			foreach (var visitor in visitorList) {
				// The models are unparented so that they are not parented to the ranking panel as
				// it is hidden.
				visitor.transform.parent = null;
			}
			m_rankingPanel.Cleanup();
			panels.Hide(m_rankingPanel);
			m_rankingPanel = null;
			facade.StartResult();
		}

		private void OnFinishResult()
		{
			gameUI.Lock();

			var resultViewModel = new President.ViewModels.ResultViewModel(m_finish.ranks);
			resultViewModel.OnOk += OnOk;
			resultViewModel.OnInfo += OnInfo;
			m_rankingPanel = panels.Show<PanelPvPResultRanking>("PvPResultRankingPanel" , resultViewModel);
			m_rankingPanel.Setup(m_finish, visitorList.ToArray());
		}

		public void OnOk() {
			// The match's panels left open (a buyout's result) close with it: none stays over the own city.
			while (Views.PanelManager.Instance.HideShowingPanel(null)) {}
			Singleton<SoundManager>.Current.Pop();
			MultiPlayManager.Instance.Release();
			manager.SinglePlayStart();
		}

		void OnPodiumFinish() {
			// Visitors are deactivated, not destroyed, so the ranking panel can show them again,
			// and LeaveImpl destroys them.
			m_podiumPanel.RemoveVisitors();
			foreach (var visitor in visitorList) {
				visitor.gameObject.SetActive(false);
			}

			m_podiumPanel.Cleanup();
			panels.Hide(m_podiumPanel);
			m_podiumPanel = null;

			if (m_finish.isTutorial) {
				// チュートリアルの場合はランキング画面は表示しない
				OnOk();
				return;
			}

			var resultViewModel = new ResultViewModel(m_finish.ranks);
			resultViewModel.OnOk += OnOk;
			resultViewModel.OnInfo += OnInfo;
			m_rankingPanel = panels.Show<PanelPvPResultRanking>("PvPResultRankingPanel" , resultViewModel);
			m_rankingPanel.Setup(m_finish, visitorList.ToArray());
		}

		/// <summary>
		/// Any API error reboots the app rather than retrying.
		/// </summary>
		protected override void HandleError( Error error ) {
			Main.Instance.Reboot();
		}
	}
}
