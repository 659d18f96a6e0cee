/*
 * Chat message entry with a sender name, text and flags. It can be tied to a visitor, whose load
 * completion it re-raises as its own OnCompleteLoad event.
 */
using System;
using President.Grid;
using Core;

namespace President.Models
{
	public class FriendMessageModel
	{
		/// <summary>
		/// Set to local time when the object is created.
		/// </summary>
		public DateTime date = DateTime.Now;
		private string m_name;
		private string m_message;
		private bool m_isPlaceholder;
		private int m_id;
		public event Action OnCompleteLoad;

		public FriendMessageModel ()
		{}

		public FriendMessageModel (string name, string message, bool self = false, Visitor visitor = null, bool isPlaceholder = false, bool isSystem = false)
			: this()
		{
			m_name = name;
			m_message = message;
			this.self = self;
			this.visitor = visitor;
			this.isSystem = isSystem;
			// Takes the login user's passport id for the user's own messages, the visitor's
			// otherwise, or 0 with no visitor. isMale is true only when that id is 1.
			isMale = (self ? GridFacade.Instance.loginUser.passport.passportId : visitor != null ? visitor.model.passportId : 0) == 1;
			m_isPlaceholder = isPlaceholder;

			if(visitor != null)
			{
				visitor.OnCompleteLoad += delegate {
					OnCompleteLoad.SafeInvoke();
				};
			}
		}
		
		public bool isMale
		{
			get; private set;
		}
		
		public bool self
		{
			get; private set;
		}
		
		public bool isSystem
		{
			get; private set;
		}

		public Visitor visitor
		{
			get; private set;
		}

		public string name {
			get {
				return m_name;
			}
		}

		public string massage {
			get {
				return m_message;
			}
		}

		public bool isRead {
			get;
			set;
		}

		public bool isPlaceholder {
			get {
				return m_isPlaceholder;
			}
		}

		public int id {
			get {
				// Reads through visitor, so it needs a visitor to have been given.
				return visitor.model.id;
			}
		}
	}
}
