/*
 * Grants coin once, scaled by a population figure, to one or more users. The constructor computes
 * m_coin from GetCollectableCoin for the session user, and PrepareImpl adds it to every user that
 * GetTargetUsers yields. ExecuteImpl starts the cooldown and emits SKILL_INVOKE with no target
 * buildings. Both helpers are virtual, so a subclass can change the source figure and the
 * recipients.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using UnityEngine;
using Core;

namespace President.Models
{
	[PresidentAction(ActionType.BuildingSkill_getCoinTotalPeople)]
	[MultiPlayAction(true)]
	public class GetCoinTotalPeopleAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("coin")]
		protected int m_coin;

		public GetCoinTotalPeopleAction()
		{
		}

		public GetCoinTotalPeopleAction(BuildingModel building)
		: base(building)
		{
		    var skill = building.def.activeSkill as GetCoinTotalPeopleSkill;
		    float times = skill.skillParam.value;
		    int limit = skill.skillParam.limit;
		    // GetCollectableCoin is a virtual call from a constructor, so an override runs before
		    // the derived constructor body. The result is truncated and capped only for a positive
		    // limit.
		    int result = (int)(GetCollectableCoin(currentSession.user) * times);
		    if (limit > 0 && result > limit)
		        result = limit;
		    m_coin = result;
		}
		public override bool PrepareImpl(UserModel user)
		{
		    foreach (var it in GetTargetUsers(user))
		    {
		        it.coin += m_coin;
		    }
			return true;
		}

	    protected virtual int GetCollectableCoin(UserModel user)
	    {
	        return user.population.currentPeople;
	    }

	    protected virtual IEnumerable<UserModel> GetTargetUsers(UserModel user)
	    {
			yield return user;
		}

	    public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);
			user.Emit(UserModel.EventType.SKILL_INVOKE, new Grid.SkillInvokeContext(building, null));
			return true;
		}
		
	}
}

namespace Core
{
	internal static class CoinTotalPeopleExtensions
	{
		public static GetCoinTotalPeopleAction GetCoinTotalPeople(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinTotalPeopleAction(building));
		}
	}
}
