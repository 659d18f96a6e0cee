/*
 * Holds one local notification: its id, fire time, message and url. These are readable through
 * ILocalNotification and serialized under the keys shown, every field marked optional.
 */
using System;

namespace President
{
	internal class LocalNotificationEntry : ILocalNotification
	{
		public LocalNotificationEntry() {}

		public LocalNotificationEntry(int id, int after, string message, string url)
		{
			m_id = id;
			// The fire time is the current TimeProvider time plus after seconds, so after = 60
			// means one minute from now.
			m_invokeDate = TimeProvider.time.AddSeconds(after);
			m_message = message;
			m_url = url;
		}

		public LocalNotificationEntry(ILocalNotification n)
		{
			m_id = n.id;
			m_invokeDate = n.invokeDate;
			m_message = n.message;
			m_url = n.url;	
		}

		public int id {
			get { return m_id; }
		}

		[Optional]
		[SerializableField("id")]
		private int m_id;

		public DateTime invokeDate {
			get { return m_invokeDate; }
		}

		[Optional]
		[SerializableField("invokeDate")]
		private DateTime m_invokeDate;

		public string message {
			get { return m_message; }
		}

		/// <summary>
		/// Serialized under the key msg, not message.
		/// </summary>
		[SerializableField("msg")]
		[Optional]
		private string m_message;

		public string url {
			get { return m_url; }
		}

		[Optional]
		[SerializableField("url")]
		private string m_url;
	}

}
