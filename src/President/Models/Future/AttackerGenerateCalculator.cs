/*
 * Spawns attackers from producing buildings. GetNextEvent picks the unlocked building with a
 * generate-attacker ability and the earliest nextProductAttackerAt. Take generates that building's
 * product attacker at its position, aimed at a target building of the first opposite team.
 */
using System;
using System.Linq;
using Core;

namespace President.Models.Future
{
	public class AttackerGenerateCalculator : ProxyableCalculator<BuildingModel>
	{
		protected Session currentSession => Session.current;

		protected override void Take(BuildingModel context)
		{
			var user = context.user.GetValue(currentSession);
			var buildings = currentSession.buildings;

			var targetTeam = currentSession.GetOppositeTeams(user).FirstOrDefault();
			var attackersDef = context.GetProductAttacker();
			var targetBuilding = Attackers.GetTargetBuilding(targetTeam, attackersDef.first, context.pos, buildings);

			AttackerGenerateExtensions.generateAttacker(user, context, attackersDef.first, attackersDef.second, context.pos, targetBuilding);
		}

		protected override Event GetNextEvent()
		{
			var buildings = currentSession.buildings;
			var attackers = currentSession.attackers;

			var target = LockExtensions.Unlocked(buildings.producingAttackerBuildings.GetAll()).Where(x => x.generateAttackerAbility != null).MinOrDefault(_ => _.nextProductAttackerAt);
			if (target != null)
			{
				// DateTimeUtil.Max clamps an overdue production time to now.
				return new Event(DateTimeUtil.Max(TimeProvider.time, target.nextProductAttackerAt), target);
			}

			return Never;
		}
	}
}
