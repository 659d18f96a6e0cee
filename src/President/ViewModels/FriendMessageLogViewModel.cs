using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// The chat log: one FriendMessageViewModel per chat message, and what the player knows of
	/// each sender (following, blocking, blocked by), asked of the server once per user.
	/// </summary>
	public class FriendMessageLogViewModel : ViewModel
	{
		private readonly List<FriendMessageViewModel> m_messages = new List<FriendMessageViewModel>();
		private readonly Dictionary<int, bool> m_following = new Dictionary<int, bool>();
		private readonly Dictionary<int, bool> m_blocking = new Dictionary<int, bool>();
		private readonly Dictionary<int, bool> m_blocked = new Dictionary<int, bool>();

		public CommandWithArg OnTapIcon = x => { };
		public Command OnOpenTab = () => { };
		public Command OnCloseTab = () => { };

		public FriendMessageLogViewModel() : this(new List<ChatMessage>())
		{
		}

		public FriendMessageLogViewModel(IEnumerable<ChatMessage> messages)
		{
			foreach (var message in messages)
			{
				Add(message);
			}
		}

		public IEnumerable<FriendMessageViewModel> messages { get { return m_messages; } }

		public int count { get { return m_messages.Count; } }

		/// <summary>
		/// Adds a chat message; its sender's visitor is made for it.
		/// </summary>
		public void Add(ChatMessage message)
		{
			var user = message.user.GetValue(Session.current);
			var self = user != null && Session.current.user != null && user.IsSameUser(Session.current.user);
			Visitor visitor = null;
			if (user != null && user.passport != null)
			{
				visitor = Visitor.Create(user.passport, (v, holder, error) => SetDirty());
			}
			var model = new FriendMessageModel(user == null ? string.Empty : user.name, message.message, self, visitor, false, message.system);
			m_messages.Add(new FriendMessageViewModel(this, model));
			SetDirty();
		}

		public bool GetIsFollowing(int id) { return Get(m_following, id); }

		public bool GetIsBlocking(int id) { return Get(m_blocking, id); }

		public bool GetIsBlocked(int id) { return Get(m_blocked, id); }

		static bool Get(Dictionary<int, bool> table, int id)
		{
			bool value;
			return table.TryGetValue(id, out value) && value;
		}

		public void Follow(int id, bool follow)
		{
			m_following[id] = follow;
			SetDirty();
		}

		public void Block(int id, bool block)
		{
			m_blocking[id] = block;
			SetDirty();
		}

		/// <summary>
		/// Asks the server how the player and the user stand; callback gets following, blocking and
		/// blocked by.
		/// </summary>
		public void GetStatus(int id, Action<bool, bool, bool> callback)
		{
			Singleton<HttpManager>.Current.GetFollowStatus(id, model => {
				m_following[id] = model.isFollow;
				m_blocking[id] = model.isBlock;
				m_blocked[id] = model.isBlocked;
				callback(GetIsFollowing(id), GetIsBlocking(id), GetIsBlocked(id));
			});
		}
	}
}
