/*
 * Keeps a visitor list in step with multiplayer messages: a room message swaps in a new list, a
 * leave message removes entries, and ApplyVisitors hands the current list to the session.
 */
using System.Collections.Generic;
using President.Networking;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
	// 訪問中のユーザ一覧を一時的に保持するモデル
	public class TemporaryVisitorList {
		public List<VisitorModel> visitorModels {
			get { return m_visitorModels; }
		}

		/// <summary>
		/// Subscribes to the manager's event, so Discard must be called to detach the handler; the
		/// initial list is kept by reference, so later removals change the caller's list too.
		/// </summary>
		public TemporaryVisitorList(List<VisitorModel> initialVisitors) {
			m_visitorModels = initialVisitors;
			MultiPlayManager.Instance.OnReceiveMsg += OnReceiveMsg;
		}

		// 最新情報に更新
		public void ApplyVisitors() {
			Session.current.UpdateVisitorStatus(m_visitorModels);
		}

		public void Discard()
		{
			MultiPlayManager.Instance.OnReceiveMsg -= OnReceiveMsg;
		}

		private void OnReceiveMsg(Msg _msg) {
			_msg.Dispatch<SocialRoomMsg>(msg => UpdateVisitors(msg.visitors));
			_msg.Dispatch<SocialLeaveRoomMsg>(msg => RemoveVisitor(msg.leftUserId));
		}

		// 完全置換
		private void UpdateVisitors(List<VisitorModel> visitors) {
			m_visitorModels = visitors;
		}

		// 部分削除
		private void RemoveVisitor(int userId) {
			m_visitorModels.RemoveAll(x => x.id == userId);  // ユーザIDで識別
		}

		private List<VisitorModel> m_visitorModels;
	}
}
