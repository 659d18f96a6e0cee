/*
 * Grants coin once, in proportion to the number of people in the session user's buildings that
 * overlap the acting building's effect area. The constructor computes m_coin and PrepareImpl adds
 * it to user.coin. ExecuteImpl then starts the cooldown and emits SKILL_INVOKE with the
 * overlapping buildings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using UnityEngine;
using Core;

namespace President.Models
{
	[PresidentAction(ActionType.BuildingSkill_getCoinRangePeople)]
	[MultiPlayAction(true)]
	public class GetCoinRangePeopleAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("coin")]
		protected int m_coin;
		private IEnumerable<BuildingModel> buildings;

		public GetCoinRangePeopleAction()
		{
		}

		public GetCoinRangePeopleAction(BuildingModel building)
		: base(building)
		{
		    var area = building.GetEffectArea();
		    // This is a deferred query: it is enumerated once for the count here and again by
		    // ToList in ExecuteImpl.
		    buildings = currentSession.buildings.userBuildings[
                        currentSession.user].Where(x => President.Models.IAreaExtensions.IsCollided(x.GetArea(), area));
		    var skill = building.def.activeSkill as GetCoinRangePeopleSkill;

		    int count = 0;
		    foreach (var it in buildings)
		    {
		        count += it.GetCurrentPeople(); // 建物自体にいる人口もカウントする.
		    }
		    float times = skill.skillParam.value;
		    int limit = skill.skillParam.limit;
		    // People times value is truncated and capped only for a positive limit: 25 people at
		    // 0.4 give 10, and a limit of 8 makes it 8.
		    int result = (int)(count * times);
		    if (limit > 0 && result > limit)
		        result = limit;
		    m_coin = result;
		}
		public override bool PrepareImpl(UserModel user)
		{ user.coin += m_coin;
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);
			user.Emit(UserModel.EventType.SKILL_INVOKE, new Grid.SkillInvokeContext(building, buildings.ToList()));
			return true;
		}
		
	}
}

namespace Core
{
	internal static class CoinRangePeopleExtensions
	{
		public static GetCoinRangePeopleAction GetCoinRangePeople(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinRangePeopleAction(building));
		}
	}
}
