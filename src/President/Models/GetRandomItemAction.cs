/*
 * Triggers a building's random-item skill. ExecuteImpl starts the cooldown and emits a NONE event
 * on the building. When IsManageable allows, it also requests rewards for the building's
 * parameters through HttpManager.
 */
using System;
using System.Runtime.CompilerServices;
using President.Models;
using President.Models.Defs;
using Action = System.Action;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.BuildingSkill_getRandomItem)]
	public class GetRandomItemActiveSkillAction : SingleTargetAction<BuildingModel>
	{
		public GetRandomItemActiveSkillAction()
		{
		}

		public GetRandomItemActiveSkillAction(BuildingModel building)
		: base(building)
		{
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var model = GetValue(user.buildings);
			model.SetActiveSkillCoolTimeStart(TimeProvider.time);
			model.Emit(BuildingModel.EventType.NONE, null);
			// ExecuteImpl returns true right after issuing the request. The rewards are applied to
			// the user, and SKILL_INVOKE is emitted, only inside the response callback.
			if(IsManageable(user))
				Singleton<HttpManager>.Current.GetRandomItem(model.buildingParam, rewards =>
				{
					// The GET_RANDOM_REWARD event is deferred into the invoke context's callback
					// instead of being emitted here.
					var func = new Action(() => { model.Emit(BuildingModel.EventType.GET_RANDOM_REWARD, rewards.reward); });
					foreach (var reward in rewards.reward)
					{
						reward.Apply(user);
					}
					user.Emit(UserModel.EventType.SKILL_INVOKE, new Grid.SkillInvokeContext(model, null,  func) );
				}, currentSession.isMulti);
			return true;
		}


	}
}

namespace Core
{
	internal static class RandomItemSkillExtensions
	{
		public static GetRandomItemActiveSkillAction GetRandomItemSkill(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetRandomItemActiveSkillAction(building));
		}
	}
}
