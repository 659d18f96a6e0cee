/*
 * Keeps the friend panel's three user lists: the follows and followers fetched from HttpManager
 * when the object is built, and the users an invite-code search returns. Each response replaces
 * its list with new UserViewModels parented to this object, then calls SetDirty. RemoveUser takes
 * a user out of every list. After Dispose, late responses are dropped through m_isDisposed, and
 * every held UserViewModel is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// The friend panel: the users the player follows and the ones following them (loaded on
	/// creation), and the users found by an invite code. Each request's yield instruction goes to
	/// OnAsyncOperation.
	/// </summary>
	public class FriendListViewModel : FriendViewModel
	{
		private readonly SettingModel m_setting;
		private List<UserViewModel> m_follows = new List<UserViewModel>();
		private List<UserViewModel> m_followers = new List<UserViewModel>();
		private List<UserViewModel> m_searched = new List<UserViewModel>();
		private bool m_isDisposed;

		public event Action<YieldInstruction> OnAsyncOperation = x => { };
		public event Action OnClose = () => { };

		public FriendListViewModel(SettingModel setting)
		{
			m_setting = setting;
			searchText = string.Empty;
			Load();
		}

		public string searchText { get; set; }

		public IEnumerable<UserViewModel> follows { get { return m_follows; } }

		public IEnumerable<UserViewModel> followers { get { return m_followers; } }

		public IEnumerable<UserViewModel> searchedUsers { get { return m_searched; } }

		public bool hasSearchResult { get { return m_searched.Any(); } }

		void Load()
		{
			var instruction = Singleton<HttpManager>.Current.FriendUserList(model => {
				// Responses can arrive after Dispose; returning here keeps a disposed panel from
				// rebuilding its lists.
				if (m_isDisposed) return;
				UpdateFollow(model);
			});
			OnAsyncOperation(instruction);
		}

		protected override void UpdateFollow(FriendUserModel model)
		{
			// The index is each user's position in its own list, so follows and followers both
			// count from 0. The old lists are replaced, not merged.
			m_follows = model.follows.Select((x, i) => new UserViewModel(x, i) { parent = this }).ToList();
			m_followers = model.followers.Select((x, i) => new UserViewModel(x, i) { parent = this }).ToList();
			SetDirty();
		}

		protected override void RemoveUser(UserViewModel model)
		{
			m_follows.Remove(model);
			m_followers.Remove(model);
			m_searched.Remove(model);
			SetDirty();
		}

		/// <summary>
		/// Looks up the users whose invite code is searchText.
		/// </summary>
		public void Search()
		{
			var instruction = Singleton<HttpManager>.Current.SearchUserListFromCode(searchText, (error, model) => {
				// A null model leaves the previous search results in place.
				if (m_isDisposed || model == null) return;
				m_searched = model.users.Select((x, i) => new UserViewModel(x, i) { parent = this }).ToList();
				SetDirty();
			});
			OnAsyncOperation(instruction);
		}

		public void OnShowClose()
		{
			OnClose();
		}

		public override void Dispose()
		{
			base.Dispose();
			m_isDisposed = true;
			m_follows.Concat(m_followers).Concat(m_searched).ToList().ForEach(x => x.Dispose());
		}
	}
}
