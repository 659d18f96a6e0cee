/*
 * Base for states that make a single API call on entry. Enter runs the base entry and then passes
 * either CreateDebugResponse or the result of the CreateApi call to HandleResponse. SetDebug must
 * be called before Enter to skip the network, and the default debug response is default(T).
 */
using President.Networking;
using System;

namespace President.App.MainStates
{
	public abstract class SingleApiState<T> : Base
	{
		public bool m_debug
		{
			get;
			set;
		}

		protected abstract Api<T> CreateApi();

		protected abstract void HandleResponse(T response);

		protected virtual T CreateDebugResponse()
		{
			return default(T);
		}

		public override void Enter()
		{
			base.Enter();
			if (this.m_debug)
			{
				this.HandleResponse(this.CreateDebugResponse());
			}
			else
			{
				this.ProcessApi<T>(this.CreateApi(), new System.Action<T>(this.HandleResponse));
			}
		}

		public void SetDebug(bool debug)
		{
			this.m_debug = debug;
		}
	}
}
