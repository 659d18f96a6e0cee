/*
 * Keeps the multiplayer log as a list and raises OnAddLog for each entry appended. A view model
 * reads the entries through recentLogs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Core;
using President.Models;
using President.ViewModels;

namespace President.Networking
{
	public class MultiPlayLogManager : SingletonBehaviour<MultiPlayLogManager>
	{
		public event Action<President.Models.LogModel> OnAddLog;

		public static MultiPlayLogManager I {
			get {
				return Instance;
			}
		}

		public IEnumerable<LogModel> recentLogs {
			get {
				// Returns the list itself rather than a snapshot. After SetPastLogs replaces the
				// list, an earlier result still refers to the old one.
				return m_logs.AsEnumerable ();
			}
		}

		public bool silent {
			get {
				// ログ表示中ならlockしている
				return GameUI.Instance.IsLocked ()
					|| GameUI.Instance.GetVisibilityController (GameUIElement.Behaviour.PVP_LOG).isLocked;
			}
		}

		private List<LogModel> m_logs = new List<LogModel> ();

		public void ShowLogMessages (string message)
		{
			AddMessage (message, TimeProvider.time);
		}

		public void SetPastLogs (List<LogModel> logs)
		{
			// Replacing the history raises no OnAddLog.
			m_logs = logs ?? new List<LogModel> ();
		}

		public ViewModel CreateViewModel ()
		{
			return new LogMessageListViewModel (this);
		}

		private void AddMessage (string message, DateTime time)
		{
			LogModel log = new LogModel (message, time);
			m_logs.Add (log);
			OnAddLog.SafeInvoke (log);
		}

		public void AddMessage (LogModel log)
		{
			m_logs.Add (log);
			OnAddLog.SafeInvoke (log);
		}
	}
}
