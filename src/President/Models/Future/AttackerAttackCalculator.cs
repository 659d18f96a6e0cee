/*
 * Runs attacks for attackers that are ready. GetNextEvent finds the unlocked attacker with a valid
 * target that is ready to attack and has the earliest next-attack time. Take processes every such
 * attacker sharing that exact time, attacking target buildings and/or a target attacker through
 * the owning user. The event is cached per Unity frame and cleared after Take, so repeated queries
 * within one frame skip the scan while processed attacks still force a rescan.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;

namespace President.Models.Future
{
	public class AttackerAttackCalculator : ProxyableCalculator<AttackerModel>
	{
		private int lastGetEventFrame = -1;
		private Event cachedEvent;

		protected Session currentSession => Session.current;

		protected override void Take(AttackerModel context)
		{
            // Every attacker due at the same moment is handled in one Take, and IsTarget is
            // rechecked for each one just before it is processed.
            var targetAttackers = ModelReferences.ProtectFromRemove(GetTargetAttackers().Where(x => x.GetNextAttackableAt() == context.GetNextAttackableAt()), Session.current.attackers);
            foreach(var attacker in targetAttackers)
            {
                if(IsTarget(attacker))
				    ProcessAttacker(attacker);
            }
			
			// Clearing the cache forces the next GetNextEvent to rescan, even within the same
			// frame.
			cachedEvent = null;
		}

		private void ProcessAttacker(AttackerModel context)
		{
			var user = context.owner.GetValue(currentSession);
			var target = context.GetTargetBuilding(currentSession.buildings);
			var targetAttacker = context.GetTargetAttacker(currentSession.attackers);

			// Building and attacker targets are checked independently, so one pass can attack
			// both.
			if (target != null)
			{
				user.AttackBuilding(context, context.GetTargetBuildings(currentSession));
			}
			
			if (targetAttacker != null)
			{
				user.AttackDefender(context, new List<AttackerModel> { targetAttacker } );
			}
		}

		private bool IsTarget(AttackerModel attacker)
		{
			return attacker.HasValidTarget(currentSession) && attacker.IsReadyForAttack(currentSession);
		}

		private IEnumerable<AttackerModel> GetTargetAttackers()
		{
			return LockExtensions.Unlocked(Session.current.attackers).Where((x) => IsTarget(x));
		}

		protected override Event GetNextEvent()
		{
			if (lastGetEventFrame == Time.frameCount && cachedEvent != null)
				return cachedEvent;

			lastGetEventFrame = Time.frameCount;

			var attacker = GetTargetAttackers().MinOrDefault(_ => _.GetNextAttackableAt());

			Event evt;
			if (attacker != null)
			{
				evt = new Event(attacker.GetNextAttackableAt(), attacker);
			}
			else
			{
				evt = Never;
			}

			cachedEvent = evt;
			return evt;
		}
	}
}
