/*
 * SocialActionExecutor variant that never asks ApiRequester to block the UI.
 */
using President.Models;
namespace President.Networking
{
	public class AttackActionExecutor : SocialActionExecutor
	{
		public AttackActionExecutor(Session session):base(session)
		{
		}

		public override bool ShouldLock()
		{
			return false;
		}
	}
}
