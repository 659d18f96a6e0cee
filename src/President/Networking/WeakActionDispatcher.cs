/*
 * Keeps a locally estimated version that grows as sequential actions run and start syncing, ahead
 * of the server version. OnUpdateVersion resets it to m_version, and pushing a
 * SocialActionExecutor adopts the estimate as m_version and raises OnRequest.
 */
namespace President.Networking
{
	using Core;
	using President.Models;
	using UnityEngine;

	// 楽観的ロック   MultiPlayModeで利用する
	public class WeakActionDispatcher : ActionDispatcher
	{
		private int m_estimatedVersion;
		
		public WeakActionDispatcher( Session session, int version ) : base( session, version )
		{
			m_estimatedVersion = version;
		}

		public override int estimatedVersion
		{
			get
			{
				// Reports ten below the estimate, floored at zero: 25 gives 15, 4 gives 0.
				return Mathf.Max( m_estimatedVersion - 10, 0 );
			}
		}

		public override void Executed( ActionBase<UserModel> action, UserModel context, bool combined, bool speculative )
		{
			base.Executed( action, context, combined, speculative );

			var notSequencial = action.GetType().GetAttribute<NotSequencialAttribute>();
			// Combined or speculative executions and NotSequencial actions leave the estimate
			// unchanged.
			if( notSequencial == null && ! combined && ! speculative )
			{
				m_estimatedVersion++;
			}
		}
		
		public override void SyncStarted( ActionBase<UserModel> action )
		{
			base.SyncStarted( action );
			
			var notSequencial = action.GetType().GetAttribute<NotSequencialAttribute>();
			if( notSequencial == null )
			{
				m_estimatedVersion++;
			}
			
			if(action is CombinedAction)
			{
				AddAndClean( action as PresidentAction );
			}
		}

		protected override void OnUpdateVersion()
		{
			m_estimatedVersion = m_version;
		}

		public override void OnPushExecutor(PresidentExecutor executor)
		{
			if(executor is SocialActionExecutor)
			{
				m_version = m_estimatedVersion;
				OnRequest.SafeInvoke();
			}
		}
	}
}
