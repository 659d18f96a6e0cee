/*
 * Shows the player's list of presents and lets them accept one or all of them. The list is fetched
 * in pages of FETCH_LIMIT. Each request starts at the number of presents the view model already
 * holds, and scrolling to the end asks for the next page until a short page marks the last one.
 * Accepting goes through HttpManager. The reply updates the user's coin, items and notice counts,
 * removes the accepted present or, after accept-all, rebuilds the list from offset zero, and then
 * shows a result dialog. m_lastAcceptedPresent links an accept call to its reply and to the
 * optional move-to-build step after the state closes.
 */
namespace President.App.MainStates
{
	using President.Binders;
	using President.Grid;
	using President.Models;
	using President.Models.Actions;
	using President.Models.Apis;
	using President.Networking;
	using President.ViewModels;
	using System;
	using UnityEngine;

	public class PresentState : PlayingState
	{
		/// <summary>
		/// Page size; a reply with fewer presents than this means the server has no more.
		/// </summary>
		private const int FETCH_LIMIT = 5;

		private PresentListViewModel m_viewModel = new PresentListViewModel();

		private PanelPresent m_panel;
		/// <summary>
		/// True while a page request is out, so OnScrollEnd starts no second request meanwhile.
		/// </summary>
		private bool m_fetching = false;
		private bool m_hasLast = false;
		/// <summary>
		/// Set by OnAccept and cleared by OnAcceptAll, so the reply handlers and BuildStart know
		/// which single present, if any, was accepted.
		/// </summary>
		private PresentModel m_lastAcceptedPresent = null;

		public PresentState()
		{
		}

		protected override void EnterImpl()
		{
			// Opening the list counts as reading every notice: the checked count is raised to the
			// current one.
			currentUser.checkedNotice = currentUser.notice;
			currentUser.SetDirty();
			m_lastAcceptedPresent = null;
			m_hasLast = false;
			m_basePanel = m_panel = GameUI.Instance.ShowPresent();
			// The panel must exist first, because InitViewModel binds the model to the panel's
			// BindingContext.
			InitViewModel();
			// The first page starts at offset 0, since the model is new, and this request is
			// wrapped in WithNetwork.
			FetchPresentList(true);
			panels.Manage(m_basePanel);
		}

		public override void OnBack()
		{
			// Closes only when ViewPanelsHide returns false.
			if (!ViewPanelsHide())
			{
				Close();
			}
		}

		private void InitViewModel()
		{
			// A fresh model drops every loaded present, so the next fetch starts again at offset
			// 0.
			m_viewModel = new PresentListViewModel();
			m_viewModel.OnAcceptAll += OnAcceptAll;
			m_viewModel.OnAccept += OnAccept;
			m_viewModel.OnScrollEnd += OnScrollEnd;
			m_viewModel.OnRequestClose += Close;
			m_panel.GetComponent<BindingContext>().SetViewModel(m_viewModel);
		}

		private void FetchPresentList(bool showLoading = false)
		{
			this.m_fetching = true;
			// The offset is the number of presents already shown: with 10 loaded, the request asks
			// for items from 10 onward, at most 5 of them.
			var api = new PresentList(
				offset: this.m_viewModel.count,
				limit: FETCH_LIMIT
			);
			if (showLoading)
			{
				WithNetwork(
					api.RequestWithRetry(OnReceivePresentList)
				);
			}
			else
			{
				api.RequestWithRetry(OnReceivePresentList);
			}
		}

		private void OnReceivePresentList(Error error, System.Collections.Generic.List<PresentModel> presents)
		{
			// On error neither the flags nor the list change.
			if (!error.hasError)
			{
				this.m_fetching = false;
				// Example: a page of 3 against a limit of 5 marks the list as complete.
				if (presents.Count < FETCH_LIMIT)
				{
					this.m_hasLast = true;
				}
				this.m_viewModel.AppendPresent(presents);
			}
		}

		private void OnScrollEnd()
		{
			if (!this.m_fetching && !this.m_hasLast)
			{
				FetchPresentList();
			}
		}

		private void OnAcceptAll()
		{
			// Cleared so the accept-all reply removes no single present and offers no build step.
			this.m_lastAcceptedPresent = null;
			WithNetwork(
				Singleton<HttpManager>.Instance.AcceptAllPresent(OnAcceptAllFinish)
			);
		}

		private void OnAccept(object obj)
		{
			// The view model passes an untyped item; anything that isn't a PresentModel is
			// ignored.
			var present = obj as PresentModel;
			if (present == null)
			{
				return;
			}

			var p = present;
			this.m_lastAcceptedPresent = p;
			WithNetwork(
				Singleton<HttpManager>.Instance.AcceptPresent(p.id, OnAcceptFinish)
			);
		}

		/// <summary>
		/// After an accept: the accepted present leaves the list (after accept-all the list is
		/// fetched again), and the player's present count becomes what the server still holds.
		/// The accepted items, attackers and coin reach the user from the reply's user.
		/// </summary>
		private void UpdateUser(AcceptModel model, bool all = false)
		{
			if (model.user != null)
			{
				currentUser.coin = model.user.coin;
				currentUser.defaultItems = model.user.defaultItems;
				currentUser.attackerItems = model.user.attackerItems;
				currentUser.UpdateItems();
			}

			// After accept-all the whole list is rebuilt: a new model, paging reset, and the first
			// page fetched again without the WithNetwork wrapper.
			if (all)
			{
				InitViewModel();
				m_hasLast = false;
				FetchPresentList();
			}
			else if (m_lastAcceptedPresent != null)
			{
				m_viewModel.RemovePresent(m_lastAcceptedPresent.id);
			}

			// Both counts take the server's remaining notice count, so no unread mark is left.
			currentUser.notice = model.notice;
			currentUser.checkedNotice = model.notice;
			currentUser.SetDirty();
		}

		private void OnAcceptFinish(AcceptModel model)
		{
			UpdateUser(model);

			// A count of zero or below picks the error text.
			string msg =
				(model.accpetNum <= 0) ? GameString.GetString(Message.Common_msg.PRESENT_ACCEPT_ITEM_ERROR) : GameString.GetString(Message.Common_msg.PRESENT_ACCEPT_ITEM_CONFIRM);

            // Both branches show the same dialog; only a nonzero count plays the pickup sound
            // first.
            if(model.accpetNum == 0)
            {
                ShowPresentDialog(msg, model);
            }
            else
            {
                //目録受けとった時の音
                Singleton<SoundManager>.Instance.PlaySE("182_e_get_present", -1f);
                ShowPresentDialog(msg, model);
            }
		}

		private void OnAcceptAllFinish(AcceptModel model)
		{
			string msg;
			// notice is what the server still holds. With none left, the text carries only the
			// accepted count, e.g. 4. Otherwise, e.g. 4 accepted and 2 left, the error text gets
			// both numbers and a plural form for each.
			if (model.notice <= 0)
			{
				msg = GameString.GetString(Message.Common_msg.PRESENT_ACCEPT_ALL_ITEM_CONFIRM);
				msg = string.Format(msg, model.accpetNum);
			}
			else
			{
				msg = GameString.GetString(Message.Common_msg.PRESENT_ACCEPT_ALL_ITEM_ERROR);
				msg = string.Format(msg, model.accpetNum, model.notice).AddPlural(model.accpetNum, "1").AddPlural(model.notice, "2");
			}
			// The message is built before the list is reset.
			UpdateUser(model, true);
			ShowPresentDialog(msg, model);
		}

		private void ShowPresentDialog(string message, AcceptModel model)
		{
			// Building is offered only after a single accepted building present; after accept-all
			// m_lastAcceptedPresent is null.
			var toBuilding =
				model.accpetNum > 0
				&& m_lastAcceptedPresent != null
				&& m_lastAcceptedPresent.item is BuildingPresent;

			GameUI.Instance.ShowPresentDialog(message, () => {
				// When the dialog closes with no presents left in the list, the state closes too.
				if (m_viewModel.count == 0) {
					Close();
				}
			}, BuildStart,toBuilding);
		}

		private void BuildStart()
		{
			// The building move starts only once InGameState has been entered, using the present
			// kept in m_lastAcceptedPresent.
			Close(() => {
				var present = m_lastAcceptedPresent.item as BuildingPresent;
				if (present != null) {
					SingletonBehaviour<GridFacade>.Instance.StartMoveFromStorage(present.building, () => { }, false, Vector2.zero);
				}
			});
		}

		private void Close()
		{
			Close(null);
		}

		private void Close(Action onEnterInGame)
		{
			// The panel is hidden before the state change; the callback, if any, runs when
			// InGameState is entered.
			this.m_panel.Hide();
			Enter<InGameState>(state => {
				if (onEnterInGame != null) {
					onEnterInGame();
				}
			});
		}
	}
}
