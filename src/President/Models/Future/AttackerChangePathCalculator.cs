/*
 * Repaths attackers that need a new route. GetNextEvent picks the earliest next-change-path time
 * among unlocked attackers that have a valid target and a target building but no valid path. Take
 * searches a new path for every such attacker sharing that time and hands it to the owner's
 * ChangePath.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;

namespace President.Models.Future
{
	public class AttackerChangePathCalculator : ProxyableCalculator<AttackerModel>
	{
		protected override void Take(AttackerModel attacker)
		{
			var bTime = attacker.GetNextChangePathTime();
			var targetAttackers = ModelReferences.ProtectFromRemove(GetTargetAttackers()
															.Where(x => x.GetNextChangePathTime() == bTime)
															, Session.current.attackers);
			// One cost dictionary keyed by grid position is passed to every path search in this
			// batch, rather than being created per attacker.
			var cost = new Dictionary<Vector2, int>();

			foreach (var targetAttacker in targetAttackers)
			{
				ProcessAttacker(targetAttacker, cost);
			}
		}

		private void ProcessAttacker(AttackerModel attacker, Dictionary<Vector2, int> cost)
		{
			var user = attacker.owner.GetValue(Session.current);
			user.ChangePath(attacker, attacker.SearchPathToTarget(Session.current, cost));
		}

		private IEnumerable<AttackerModel> GetTargetAttackers()
		{
			var buildings = Session.current.buildings;
			return LockExtensions.Unlocked(Session.current.attackers).Where((x) => x.HasValidTarget(Session.current)).Where((x) => x.GetTargetBuilding(buildings) != null).Where((x) => !x.HasValidPath());
		}

		protected override Event GetNextEvent()
		{
			var attacker = GetTargetAttackers().MinOrDefault(_ => _.GetNextChangePathTime());
			if (attacker != null)
			{
				var time = attacker.GetNextChangePathTime();
				return new Event(time, attacker);
			}
			return Never;
		}
	}
}
