/*
 * Base executor for the user model that keeps the session for subclasses and lets them report
 * errors to OnError through DetectError.
 */
using System;
using Core;

namespace President
{
	using Models;
	
	public class PresidentExecutor : Executor<UserModel>
	{
		protected Session m_session;

		public PresidentExecutor( Session session ) : base()
		{
			m_session = session;
		}
		
		public event Action<Error> OnError;

		protected void DetectError( Error error )
		{
			OnError.SafeInvoke( error );
		}
	}
}
