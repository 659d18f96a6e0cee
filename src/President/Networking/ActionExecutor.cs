using System.Collections.Generic;
using President.Models;

namespace President.Networking
{
	/// <summary>
	/// The actions that came back inside an API response. The current session takes them from the
	/// same response (ApiRequester.OnReceiveResponse, raised just before) and runs them in their
	/// sequence order, so this executor only reports them; they never need the UI held.
	/// </summary>
	public class ActionExecutor
	{
		private Api m_api;
		private List<PresidentAction> m_actions;

		private ActionExecutor(Api api, List<PresidentAction> actions)
		{
			m_api = api;
			m_actions = actions;
		}

		public static ActionExecutor CreateActionExecutor(Api api, List<PresidentAction> actions)
		{
			return new ActionExecutor(api, actions);
		}

		public void Execute()
		{
			if (Session.current == null && m_actions.Count > 0)
			{
				UnityEngine.Debug.LogWarning(string.Format("{0}: {1} actions arrived with no session", m_api.GetType(), m_actions.Count));
			}
		}

		public bool ShouldLock()
		{
			return false;
		}
	}
}
