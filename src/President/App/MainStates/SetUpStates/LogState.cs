using Core;
using UnityEngine;
using President.Models;
using President.Models.WebPage;
using President.ViewModels;
using President.ViewModels.PanelStorage;

namespace President.App.MainStates.SetUpStates
{
	/// <summary>
	/// Shows the town's activity log. The panel appears only once the log request comes back.
	/// </summary>
	public class LogState : Base, IHasStateHolder
	{
		/// <summary>
		/// state holder.
		/// </summary>
		StateHolder m_stateHolder = new StateHolder();
		
		//固有のプロパティ-----
		/// <summary>
		/// city log view model
		/// </summary>
		CityLogViewModel m_viewModel;
		
		/// <summary>
		/// ログのモデル
		/// </summary>
		CityLogModel m_logModel;
		
		/// <summary>
		/// id of the current log request
		/// </summary>
		int m_requestId;
		
		//固有のメソッド-------
		IStateHolder IHasStateHolder.GetStateHolder()
		{
			return m_stateHolder;
		}
		
		/// <summary>
		/// ログを開始
		/// </summary>
		protected override void EnterImpl()
		{
			// If the player leaves before the response arrives, the response is ignored.
			int requestId = ++m_requestId;
			new Models.Apis.GetCityLog().Request((e, o) => {
				if (requestId == m_requestId)
				{
					CityLogRequestCallback(e, o);
				}
			});
		}
		
		/// <summary>
		/// NEWSを表示する
		/// </summary>
		void OnBanner()
		{
			Enter<WebViewState>(state => state.Initialize(
				new Models.WebPage.News(m_logModel.pagePath),
				() => OnClose()
			));
        }
		
		
		/// <summary>
		/// 訪問する
		/// </summary>
		void OnVisit(LogModel log)
		{
			IUserRelationshipModel target = log.user;
			if(target != null)
			{
				// Log entries that have no user cannot be visited and are ignored.
				Enter<VisitFriendConnectionState>(state => state.SetUserModel(target));
			}
		}
		
		protected override void LeaveImpl()
		{
			// Leaving clears the unread log count, whether or not the log loaded.
			currentUser.citylog = 0;
			m_requestId++;
			if(m_viewModel != null)
			{
				// The handler is detached so a view model that is no longer shown cannot send the
				// player back to the game.
				m_viewModel.OnClose -= OnClose;
			}
			panels.Hide();
			base.LeaveImpl();
		}
		
		/// <summary>
		/// 前画面に戻る
		/// </summary>
		public override void OnBack()
		{
			OnClose();
		}

		void OnClose()
		{
			manager.State<Main>().Enter<InGameState>();
		}
		
		//コールバック系--------
		
		void CityLogRequestCallback(Error e, CityLogModel o)
		{
			if (e.hasError)
			{
				GameUI.Instance.ShowAlertDialog(
                    e.message,
					() => {
						OnClose();
					});
			}
			else
			{
				m_logModel = o;
				m_viewModel = new CityLogViewModel(o);
				m_viewModel.OnClose += OnClose;
				m_viewModel.OnBanner += OnBanner;
				m_viewModel.OnVistFriend += OnVisit;
				panels.Show<CityLogPanel>("CityLogPanel", m_viewModel);
			}
		}
		
		void HandleCloseRequest()
		{
			OnClose();
		}
	}
}
