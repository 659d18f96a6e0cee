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

		// The message models already shown, so the social model read every frame adds each once.
		private readonly HashSet<FriendMessageModel> m_shown = new HashSet<FriendMessageModel>();

		public FriendMessageLogViewModel(IEnumerable<ChatMessage> messages)
		{
			foreach (var message in messages)
			{
				Add(message);
			}
			OnOpenTab += () => { isOpened = true; MarkRead(); };
			OnCloseTab += () => { isOpened = false; SetDirty(); };
		}

		public IEnumerable<FriendMessageViewModel> messages { get { return m_messages; } }

		public int count { get { return m_messages.Count; } }

		/// <summary>
		/// Whether the chat tab is open: set by OnOpenTab and OnCloseTab.
		/// </summary>
		public bool isOpened { get; private set; }

		/// <summary>
		/// Messages of others that came while the tab was closed; opening the tab reads them.
		/// </summary>
		public int unreadMessageCount
		{
			get { return m_messages.Count(m => !m.isRead && !m.self && !m.isPlaceholder); }
		}

		/// <summary>
		/// Shows the messages of the social model that are not shown yet, after the others. The
		/// social model lists the newest first (FriendMessageLog inserts a new one at 0), so they
		/// are taken from the end.
		/// </summary>
		public void Update(FriendSocialModel social)
		{
			var added = false;
			for (int i = social.messages.Count - 1; i >= 0; i--)
			{
				var model = social.messages[i];
				if (!m_shown.Add(model))
					continue;
				var message = new FriendMessageViewModel(this, model);
				if (isOpened)
					message.isRead = true;
				m_messages.Add(message);
				added = true;
			}
			if (added)
				SetDirty();
		}

		/// <summary>
		/// Shows that the model's visitor is typing, after the messages; one mark per visitor.
		/// </summary>
		public void AppendPlaceholder(FriendMessageModel model)
		{
			if (m_messages.Any(m => m.isPlaceholder && m.id == model.id))
				return;
			m_messages.Add(new FriendMessageViewModel(this, model));
			SetDirty();
		}

		/// <summary>
		/// Takes away the typing mark of the visitor whose user id this is.
		/// </summary>
		public void RemovePlaceholder(int id)
		{
			if (m_messages.RemoveAll(m => m.isPlaceholder && m.id == id) > 0)
				SetDirty();
		}

		/// <summary>
		/// Keeps the typing marks after the messages: a message that came after a mark puts the
		/// marks back at the end.
		/// </summary>
		public void CleanUpPlaceholder()
		{
			var lastMessage = m_messages.FindLastIndex(m => !m.isPlaceholder);
			var firstPlaceholder = m_messages.FindIndex(m => m.isPlaceholder);
			if (firstPlaceholder < 0 || firstPlaceholder > lastMessage)
				return;
			var placeholders = m_messages.Where(m => m.isPlaceholder).ToList();
			m_messages.RemoveAll(m => m.isPlaceholder);
			m_messages.AddRange(placeholders);
			SetDirty();
		}

		/// <summary>
		/// Empties the log.
		/// </summary>
		public void Clear()
		{
			m_messages.Clear();
			m_shown.Clear();
			SetDirty();
		}

		private void MarkRead()
		{
			foreach (var message in m_messages)
			{
				message.isRead = true;
			}
			SetDirty();
		}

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
