/*
 * Starts a happening on the action's building from a happening definition. Execute returns false
 * without changes when the building is missing or already has a happening. Otherwise it builds a
 * happening model stamped with the current time and a random value, and starts it inside a modify
 * scope.
 */
using System.Collections.Generic;
using UnityEngine;

namespace President.Models
{
	[PresidentAction(ActionType.Attacker_takeHappening, "指定建物にハプニングを発生させる")]
	[MultiPlayAction(false)]
	public class AttackerTakeHappeningAction : AttackerAction
	{
		[SerializableField("happeningParamId", "ハプニングパラメータ")]
		public Def<President.Models.Defs.HappeningParamDef>.Ref happeningParam;

		public AttackerTakeHappeningAction()
		{
		}

		public AttackerTakeHappeningAction(AttackerModel attacker, BuildingModel building, President.Models.Defs.HappeningParamDef happening)
			: base(attacker, building)
		{
			this.happeningParam = happening.Reference;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			if (building == null || building.hasHappening)
			{
				return false;
			}

			using (user.buildings.Modify(building, true))
			{
				// Random.Range with int bounds excludes the upper bound, so the random value lies
				// between 0 and 999999.
				var happening = new BuildingHappeningModel(this.happeningParam.Value, TimeProvider.time, UnityEngine.Random.Range(0, 1000000), building.hash, 0, new List<Reward>(), new HappeningModel.FriendReward());
				building.StartHappening(happening);
			}
			return true;
		}
	}
}
