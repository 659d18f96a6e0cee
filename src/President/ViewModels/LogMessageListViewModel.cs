/*
 * Exposes log messages from the multiplay log manager. Recent logs are read from the manager on
 * each access, while logs arriving through OnAddLog are queued as new until OnShowNewMessage
 * clears them. Dispose must run to detach the handler.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LogModel = President.Models.LogModel;
using MultiPlayLogManager = President.Networking.MultiPlayLogManager;

namespace President.ViewModels
{
	public class LogMessageListViewModel : ViewModel
	{
		MultiPlayLogManager m_logManager;
        Queue<LogModel> m_newMessageQueue = new Queue<LogModel>();

		public LogMessageListViewModel( MultiPlayLogManager logManager )
		{
            m_logManager = logManager;
			m_logManager.OnAddLog += HandleAddLog;
		}
		
		/// <summary>
		/// The query is lazy, so each enumeration creates new row objects.
		/// </summary>
		public IEnumerable<LogMessageViewModel> messages {
			get {
                return from x in m_logManager.recentLogs select new LogMessageViewModel( x );
			}
		}
		
		/// <summary>
		/// Reads the queue without removing entries; only OnShowNewMessage empties it.
		/// </summary>
		public IEnumerable<LogMessageViewModel> newMessages {
			get {
				return from x in m_newMessageQueue.AsEnumerable() select new LogMessageViewModel( x );
			}
		}
		
		public int newMessageCount {
			get {
				return m_newMessageQueue.Count;
			}
		}

		public bool silent {
			get {
				return m_logManager.silent;
			}
		}

        public override void Dispose()
        {
            m_logManager.OnAddLog -= HandleAddLog;
        }

        private void HandleAddLog( LogModel log )
        {
            m_newMessageQueue.Enqueue(log);
            SetDirty();
        }
        
        protected void OnShowNewMessage()
        {
            m_newMessageQueue.Clear();
        }
	}
	
	public class LogMessageViewModel : ViewModel
	{
		LogModel m_log;
		
		public LogMessageViewModel( LogModel log )
		{
			m_log = log;
		}
		
		public string message
		{
			get
			{
				return m_log.message;
			}
		}
		
		public string time
		{
			get
			{
				// The time is converted to local time and wrapped in the log's color tag, for
				// example 03/14 09:05 inside that tag.
				return string.Format( "<color={0}>{1}</color>", m_log.timeColorTag, m_log.time.ToLocalTime().ToString( "MM/dd HH:mm" ) );
			}
		}
	}
}
