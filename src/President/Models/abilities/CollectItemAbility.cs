/*
 * Registered under COLLECT_ITEM, this ability targets buildings flagged isGenerateItem. A hit
 * becomes an item-collect action stamped with the current TimeProvider time and the damage dealt.
 * The effect shows the building's generated item and then the tap effect. IsCollectAbility reports
 * true.
 */
using President.Models.Defs;
using UnityEngine;
using System;
using President.Grid;

namespace President.Models.abilities
{
	[SubClass(AbilityType.COLLECT_ITEM)]
	public class CollectItemAbility : AttackerAbility
	{
		[TemporaryOptional]
		[SerializableField("param", "パラメーター")]
		protected AbilityParam m_param = new AbilityParam();
		
		public CollectItemAbility()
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
			return AttackerCollectItemActionExtensions.AttackerCollectItem (user, attacker, building, TimeProvider.time, damage);
		}

		public override void ShowAttackEffect(BuildingModel building) {
			var b = GridFacade.Instance.Retrieve (building);
			var rewardEffect = b.GetComponent<RewardEffectController>();

			var def = building.GetGenerateItem();
			// If either the reward component or the item def is missing, only the item shot is
			// skipped; the tap effect below still plays.
			if (rewardEffect != null && def != null) {
				rewardEffect.ShotItemEffect(def.item, 0, false);
			}

			b.StartTapEffect ();
		}

		public override bool IsInvokableBuilding(BuildingModel building) {
			return building.isGenerateItem;
		}

		public override bool IsCollectAbility() {
			return true;
		}

		public class AbilityParam {
			// ない
		}
	}
}
