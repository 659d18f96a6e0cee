/*
 * Ends building abilities. GetNextEvent finds the unlocked ability with the earliest completedAt
 * across the user's ability buildings, limited in a rival city to attacker-building abilities, and
 * pairs it with the first building holding it. Take finishes that ability and deletes its
 * invocation.
 */
using System;
using System.Linq;
using Core;

namespace President.Models.Future
{
	public class BuildingAbilityCalculator : ProxyableCalculator<CTuple<BuildingAbilityModel, BuildingModel>>
	{
		protected override void Take(CTuple<BuildingAbilityModel, BuildingModel> context)
		{
			BuildingAbilityModel ability = context.first;

			m_user.FinishAbility(context.second, ability);
			ability.DeleteInvoke(m_user, context.second);
		}

		protected override Event GetNextEvent()
		{
			var regarded_abilities_buildings = m_user.buildings.abilitiedBuildings.GetAll();
			var minAbility = regarded_abilities_buildings.SelectMany(x=>x.abilities).Where(x=>!LockExtensions.IsLocked(x)).Where(x => !Session.current.isRivalCity || x is AttackerBuildingAbilityModel).MinOrDefault(x => x.completedAt);

			var minAbilityingBuildings = regarded_abilities_buildings.Where(x => x.abilities.Any(y=>y==minAbility));
			// With no qualifying ability, minAbility is null and target stays null, so Never
			// results.
			var target = minAbilityingBuildings.FirstOrDefault();
			if (target != null)
			{
				var time = minAbility.completedAt < TimeProvider.time ? TimeProvider.time : minAbility.completedAt;
				return new Event(time, CTuple.Create(minAbility, target));
			}
			return Never;
		}
	}
}
