/*
 * Registers an ability under ATTACK_AROUND_DEFENSE_BUILDING that adds no fields or overrides to
 * AttackerAbility.
 */
using President.Models.Defs;
using UnityEngine;
using President.Grid;

namespace President.Models.abilities
{
	[SubClass(AbilityType.ATTACK_AROUND_DEFENSE_BUILDING)]
	public class AttackAroundDefenseBuildingAbility : AttackerAbility
	{
		public AttackAroundDefenseBuildingAbility()
		{
		}
	}
}
