/*
 * Social state made of a visitor flag, a polling interval, friend events and in-app notifications,
 * plus a message list that carries no serialization attribute.
 */
using System.Collections.Generic;
using President.Models;
using System.Xml.Serialization;
using President.Grid;

namespace President.Models
{
	public class FriendSocialModel
	{
		[SerializableField("visitor")]
		protected bool m_hasVisitor;
		/// <summary>
		/// Carries no SerializableField attribute, unlike the fields around it.
		/// </summary>
		private List<FriendMessageModel> m_messages = new List<FriendMessageModel>();
		[SerializableField("pollingInterval")]
		private float m_interval = 10;
		[SerializableField("events")]
		private List<FriendEventModel> m_events = new List<FriendEventModel>();

		/// <summary>
		/// Serialized under the key users, not inAppNotifications.
		/// </summary>
		[SerializableField("users")]
		[TemporaryOptional]
		private List<InAppNotificationModel> m_inAppNotifications = new List<InAppNotificationModel>();

		public FriendSocialModel()
		{}
		
		public bool hasVisitor {
			get {
				return m_hasVisitor;
			}
		}

		public List<FriendMessageModel> messages {
			get {
				return m_messages;
			}
			set {
				m_messages = value;
			}
		}

		public float interval {
			get {
				return m_interval;
			}
			set {
				m_interval = value;
			}
		}

		public List<FriendEventModel> events
		{
			get
			{
				return m_events;
			}
		}
		
		public List<InAppNotificationModel> inAppNotifications
		{
			get
			{
				return m_inAppNotifications;
			}
		}

	}
}
