using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Grid;
using President.Models;
using President.Models.Defs;

namespace President.Networking
{
	/// <summary>
	/// The visitors of a friend's city and what they say: creates and removes the visitors the
	/// session lists (the player's own one is Session.myVisitor), and shows the social room's chat
	/// in the friend message log and the visitors' balloons. The room's actions come through the
	/// MultiPlayManager's socket (SocialActionExecutor); this only shows them.
	/// </summary>
	public class FriendSocialManager : SingletonBehaviour<FriendSocialManager>
	{
		[SerializeField]
		private VisitorMessage m_visitorMessagePrefab;

		private FriendMessageLog m_friendMessageLog;

		// The owners of the cities the player has visited this run.
		private readonly List<int> m_metUsers = new List<int>();

		public VisitorMessage visitorMessagePrefab
		{
			get { return m_visitorMessagePrefab; }
		}

		/// <summary>
		/// The chat log of the HUD, found once it is there.
		/// </summary>
		public FriendMessageLog friendMessageLog
		{
			get
			{
				if (m_friendMessageLog == null)
				{
					m_friendMessageLog = (FriendMessageLog)FindObjectOfType(typeof(FriendMessageLog));
				}
				return m_friendMessageLog;
			}
		}

		/// <summary>
		/// Creates the visitor of the model: the player's own one becomes the session's myVisitor,
		/// any other joins the session's visitors. onCreate runs once its model is loaded.
		/// </summary>
		public void CreateVisitor(VisitorModel model, Action<Visitor> onCreate)
		{
			var passportDef = Def<VisitorPassportDef>.Get(model.passportId);
			var visitor = Visitor.Create(model.filePath, model.clothTexPath, passportDef.skinColors[model.skinVariationNum].color, (v, holder, hasError) => {
				if (!hasError)
					onCreate(v);
			});
			visitor.model = model;

			var session = Session.current;
			if (model.id == session.user.id)
			{
				session.myVisitor = visitor;
			}
			else
			{
				session.visitors.Add(visitor);
			}
		}

		/// <summary>
		/// Removes the model's visitor from the session and the scene, with its typing mark.
		/// </summary>
		public void DestroyVisitor(VisitorModel model)
		{
			var visitor = GetVisitor(model.id);
			if (visitor == null)
				return;

			EndWriteMessage(model.id);
			Session.current.visitors.Remove(visitor);
			Destroy(visitor.gameObject);
		}

		/// <summary>
		/// The visitor of the user in this city, or null.
		/// </summary>
		public Visitor GetVisitor(int userId)
		{
			var session = Session.current;
			if (session == null)
				return null;

			if (session.myVisitor != null && session.myVisitor.model.id == userId)
				return session.myVisitor;

			return session.allVisitors.FirstOrDefault(v => v != null && v.model != null && v.model.id == userId);
		}

		/// <summary>
		/// Puts the capsule on the user's visitor; false when there is none or it holds one.
		/// </summary>
		public bool SetCapsule(int userId, int itemId)
		{
			var visitor = GetVisitor(userId);
			return visitor != null && visitor.SetCapsule(itemId);
		}

		/// <summary>
		/// A message of the user: in the chat log (a finishing message, such as the notice that a
		/// user left, as a system line) and in the balloon over the user's visitor. It ends the
		/// user's typing mark.
		/// </summary>
		public void UpdateMessage(int userId, string message, bool finish)
		{
			var visitor = GetVisitor(userId);
			EndWriteMessage(userId);

			if (visitor != null)
			{
				visitor.SetMessage(message);
			}

			var log = friendMessageLog;
			if (log != null)
			{
				var self = Session.current.user != null && Session.current.user.id == userId;
				log.UpdateMessage(GetName(userId, visitor), message, self, visitor, finish);
			}
		}

		/// <summary>
		/// Shows that the user is typing, under the user's visitor.
		/// </summary>
		public void BeginWriteMessage(int userId)
		{
			var visitor = GetVisitor(userId);
			var log = friendMessageLog;
			// The typing mark is kept by its visitor's id, so a user without a visitor gets none.
			if (visitor == null || log == null)
				return;

			log.BeginWriteMessage(GetName(userId, visitor), visitor);
		}

		public void EndWriteMessage(int userId)
		{
			var log = friendMessageLog;
			if (log != null)
			{
				log.EndWriteMessage(userId);
			}
		}

		public void ClearMessage()
		{
			var log = friendMessageLog;
			if (log != null)
			{
				log.Clear();
			}
		}

		public void AddMetUser(int userId)
		{
			if (!m_metUsers.Contains(userId))
			{
				m_metUsers.Add(userId);
			}
		}

		private static string GetName(int userId, Visitor visitor)
		{
			if (visitor != null)
				return visitor.model.name;

			UserModel user;
			return Session.current.allUsersTable.TryGetValue(userId, out user) ? user.name : string.Empty;
		}
	}
}
