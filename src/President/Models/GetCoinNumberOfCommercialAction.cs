/*
 * Grants coin once, in proportion to how many of the session user's buildings with the skill's
 * building id lie inside the acting building's effect area. The constructor does the counting and
 * fixes m_coin. PrepareImpl adds that amount straight to user.coin, and ExecuteImpl starts the
 * cooldown and announces the matched buildings.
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
	[PresidentAction(ActionType.BuildingSkill_getCoinNumberOfCommercial)]
	[MultiPlayAction(true)]
	public class GetCoinNumberOfCommercialAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("coin")]
		protected int m_coin;
		private IEnumerable<BuildingModel> buildings;

		public GetCoinNumberOfCommercialAction()
		{
		}

		public GetCoinNumberOfCommercialAction(BuildingModel building)
		: base(building)
		{
		    var area = building.GetEffectArea();
		    var skill = building.def.activeSkill as GetCoinNumberOfCommercialSkill;
		    int id = skill.skillParam.buildingId;
		    // The query is deferred, so ToList in ExecuteImpl enumerates it again against the
		    // buildings present at that time. The acting building itself is not excluded.
		    buildings = Session.current.buildings.userBuildings[
                        currentSession.user].Where(x => President.Models.IAreaExtensions.IsCollided(x.GetArea(), area)).Where(x => x.buildingId == id);
            float times = skill.skillParam.value;
            int limit = skill.skillParam.limit;
            // Count times value is truncated, then capped only when limit is positive: 3 buildings
            // at 1.5 give 4, and a limit of 3 lowers that to 3.
            int result = (int)(buildings.Count() * times);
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
	internal static class CoinNumberOfCommercialExtensions
	{
		public static GetCoinNumberOfCommercialAction GetCoinNumberOfCommercial(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinNumberOfCommercialAction(building));
		}
	}
}
