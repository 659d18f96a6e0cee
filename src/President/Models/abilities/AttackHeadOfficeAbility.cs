/*
 * Registered under ATTACK_HEAD_OFFICE, this ability applies only to buildings whose IsHead holds,
 * plays the grid tap effect when it hits, and returns null from Invoke, so a hit yields no action.
 * Its serialized param has no fields.
 */
using President.Models.Defs;
using UnityEngine;
using President.Grid;

namespace President.Models.abilities
{
	[SubClass(AbilityType.ATTACK_HEAD_OFFICE)]
	public class AttackHeadOfficeAbility : AttackerAbility
	{
		[TemporaryOptional]
		[SerializableField("param", "パラメーター")]
		protected AbilityParam m_param = new AbilityParam();
		
		public AttackHeadOfficeAbility()
		{
		}

		public AbilityParam param
		{
			get
			{
				return m_param;
			}
		}
		
		public override PresidentAction Invoke(UserModel user, AttackerModel attacker, BuildingModel building, int damage) {
			return null;
		}

		public override void ShowAttackEffect(BuildingModel building) {
			// Finds the grid object for the building model before starting its effect.
			var b = GridFacade.Instance.Retrieve (building);
			b.StartTapEffect ();
		}

		public override bool IsInvokableBuilding(BuildingModel building) {
			return building.IsHead ();
		}

		public class AbilityParam {
			// ない
		}
	}
}
