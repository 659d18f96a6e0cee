/*
 * Error action that reacts only when it is executed for the session's current user. Depending on
 * the serialized status, it ignores the error, rolls back resources tied to this action's hash in
 * a multiplayer session, or stops with an exception.
 */
using System;

using President.Models;
using President.Networking;

namespace President
{
	[MultiPlayAction(false)]
	[PresidentActionAttribute(ActionType.Error)]
	public class ErrorAction : PresidentAction
	{
		public enum ERRORSTATUS
		{
			IGNORE = 1,
			REVERT = 2,
			CRITICAL = 3,
		}

		private class CriticalErrorException : Exception
		{
			public CriticalErrorException() { }
		}

		[SerializableField("status")]
		protected int status;
		[Optional, SerializableField("message")]
		protected string message;
		[Optional, SerializableField("file")]
		protected string file;
		[Optional, SerializableField("line")]
		protected int line;

		public ErrorAction():base() { }

		public override string ToString()
		{
			return $"{base.ToString()}, {message}, {file}, {line}";
		}

		public override bool ExecuteImpl(UserModel context)
		{
			if (context != Session.current.user) return true;

			switch (status)
			{
				case (int)ERRORSTATUS.CRITICAL: throw new CriticalErrorException();
				case (int)ERRORSTATUS.IGNORE: return true;
				case (int)ERRORSTATUS.REVERT:
					if (Session.current.isMulti)
					{
						// In a multiplayer session whose executor is not a MultiPlayExecutor, the
						// action reports failure instead of rolling back.
						var me = Session.current.executor as MultiPlayExecutor;
						if (null == me) return false;
						me.RollbackResources(hash);
					}
					return true;
			}
			return false;
		}
	}
}
