/*
 * Retires attackers at the end of their life. GetNextEvent picks the unlocked attacker with the
 * earliest deadTime, clamped to now if overdue, and Take has its owner finish it.
 */
using System;
using System.Linq;
using Core;

namespace President.Models.Future
{
	public class AttackerLifetimeCalculator : ProxyableCalculator<AttackerModel>
	{
		protected Session currentSession => Session.current;

		protected override void Take(AttackerModel context)
		{
			var user = context.owner.GetValue(currentSession);
			user.Finish(context);
		}

		protected override Event GetNextEvent()
		{
			var attackers = currentSession.attackers;
			var target = LockExtensions.Unlocked(attackers).MinOrDefault((_) => _.deadTime);
			if (target != null)
			{
				return new Event(DateTimeUtil.Max(TimeProvider.time, target.deadTime), target);
			}
			return Never;
		}
	}
}
