/*
 * Computes and grants a timed coin bonus from the available buildings of the skill's listed types
 * that overlap the acting building's effect area, other than that building itself. PrepareImpl
 * fills m_coin and m_targetBuildings. ExecuteImpl then reads them to start the cooldown and emit a
 * SKILL_INVOKE context whose callback passes the coin to user.GetFee. PrepareImpl returns false
 * when the scaled total is not positive.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using UnityEngine;
using Core;

namespace President.Models
{
	[PresidentAction(ActionType.BuildingSkill_getCoinRangeCommercial, "範囲内の指定Type建物から一定時間コインを大量にゲットする")]
	[MultiPlayAction(true)]
	public class GetCoinRangeBuildingTypeAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("coin")]
		protected XorInt m_coin;
		
		protected List<BuildingModel> m_targetBuildings = new List<BuildingModel>();

		public GetCoinRangeBuildingTypeAction()
		{
		}

		public GetCoinRangeBuildingTypeAction(BuildingModel building)
		: base(building)
		{
		}

		public PriceModel coin
		{
			get
			{
				return new PriceModel((int)m_coin, 0, 0);
			}
		}

		public override bool PrepareImpl(UserModel user)
		{
			BuildingModel building = GetValue(user.buildings);
			GetCoinRangeBuildingTypesSkill skill = building.def.activeSkill as GetCoinRangeBuildingTypesSkill;
			
			int coin = 0;
			foreach (var targetType in skill.skillParam.buildingTypes)
			{
				// From compatibility version 101 only the acting user's own buildings are
				// searched, while earlier versions search the whole user.buildings collection. The
				// list is rebuilt for each listed type.
				var buildings = VersionContext.IsCompatibleWith(101) 
								?
									user.buildings.userBuildings[user].ToList()
								:
									 user.buildings.ToList();
				// A type listed twice in buildingTypes makes its buildings count, and be added to
				// the targets, twice.
				var targetBuildings =  buildings.Available().Where(x => x != building).Where(x => x.def.type == targetType).Where(x => President.Models.IAreaExtensions.IsCollided(building.GetEffectArea(), x.GetArea()));
				foreach (BuildingModel building2 in targetBuildings)
				{
					BuildingParameterDef parameter = building2.buildingParam;
					var buildingIncreaseCoin = VersionContext.IsCompatibleWith(107) && skill.skillParam.effectPassive
								? building2.GetIncreaseCoin()
								: parameter.GetIncreaseCoin();
					// Uses the same per-building formula as the town-wide variant, truncated per
					// building: increase 60, interval 30 s, duration 2 s and value 5 give 60 / 60
					// * 5 = 5.
					coin += (int)(buildingIncreaseCoin/(parameter.increaseTime.TotalSeconds * skill.skillParam.time.TotalSeconds) * skill.skillParam.value);
					m_targetBuildings.Add(building2);
				}
			}
			// The division by the area's time scale is applied once to the sum, after the
			// per-building truncation.
			m_coin = (XorInt)(coin / (currentSession.areaSetting.timeScale));
			return (int)m_coin > 0;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = GetValue(user.buildings);
			GetCoinRangeBuildingTypesSkill skill = building.def.activeSkill as GetCoinRangeBuildingTypesSkill;
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);
			var context = new Grid.SkillInvokeContext(building, m_targetBuildings, () =>
			{ user.GetFee(coin, 1f); })
			{
				coinReward = new CoinReward { value = coin.coin },
				time = skill.skillParam.time
			};
			user.Emit(UserModel.EventType.SKILL_INVOKE, context);
			return true;
		}
		
	}
}

namespace Core
{
	internal static class CoinBuildingTypesExtensions
	{
		public static GetCoinRangeBuildingTypeAction GetCoinBuildingTypesSkill(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinRangeBuildingTypeAction(building));
		}
	}
}
