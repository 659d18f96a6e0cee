/*
 * Computes and grants a timed coin bonus from every available building whose definition is listed
 * in the acting building's active skill, across the whole town. PrepareImpl totals the coin and
 * records the contributing buildings in m_coin and m_targetBuildings. ExecuteImpl reads both, so
 * it depends on PrepareImpl having run first. The coin goes to user.GetFee only when the emitted
 * SKILL_INVOKE context runs its callback.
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
	[PresidentAction(ActionType.BuildingSkill_getCoinAllRangeCommercial, "街全体の指定建物から一定時間コインを大量にゲットする")]
	[MultiPlayAction(true)]
	public class GetCoinAreaBuildingIdsAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("coin")]
		protected XorInt m_coin;
		
		protected List<BuildingModel> m_targetBuildings = new List<BuildingModel>();

		public GetCoinAreaBuildingIdsAction()
		{
		}

		public GetCoinAreaBuildingIdsAction(BuildingModel building)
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
			BuildingModel model = GetValue(user.buildings);
			GetCoinAreaBuildingIdsSkill skill = model.def.activeSkill as GetCoinAreaBuildingIdsSkill;
			
			int coin = 0;
			foreach (var targetDef in skill.skillParam.buildingIds)
			{
				var buildings =  user.buildings.Available().Where(x => x.def == targetDef);
				foreach (BuildingModel building2 in buildings)
				{
					BuildingParameterDef parameter = building2.buildingParam;
					// The building model's own GetIncreaseCoin replaces its parameter definition's
					// only from compatibility version 107 onward, and only when the skill sets
					// effectPassive.
					var buildingIncreaseCoin = VersionContext.IsCompatibleWith(107) && skill.skillParam.effectPassive
								? building2.GetIncreaseCoin()
								: parameter.GetIncreaseCoin();
					// Each building contributes its increase divided by the product of its
					// increase interval and the skill duration in seconds, times the skill value,
					// truncated per building: increase 100, interval 10 s, duration 5 s and value
					// 2 give 100 / 50 * 2 = 4.
					coin += (int)(buildingIncreaseCoin/(parameter.increaseTime.TotalSeconds * skill.skillParam.time.TotalSeconds) * skill.skillParam.value);
					m_targetBuildings.Add(building2);
				}
			}
			// The total is divided by the area's time scale before it is stored, and a
			// non-positive result makes PrepareImpl return false.
			m_coin = (XorInt)(coin / (currentSession.areaSetting.timeScale));
			return (int)m_coin > 0;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = GetValue(user.buildings);
			GetCoinAreaBuildingIdsSkill skill = building.def.activeSkill as GetCoinAreaBuildingIdsSkill;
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
	internal static class CoinAreaBuildingsExtensions
	{
		public static GetCoinAreaBuildingIdsAction GetCoinAreaBuildingsSkill(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinAreaBuildingIdsAction(building));
		}
	}
}
