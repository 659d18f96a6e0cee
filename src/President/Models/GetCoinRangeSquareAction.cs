/*
 * Computes a coin reward from the ground area of people-supplying buildings that overlap the
 * acting building's effect area. The constructor picks the buildings and fixes m_coin. ExecuteImpl
 * starts the cooldown and emits a SKILL_INVOKE context whose callback passes m_coin as a price to
 * user.GetFee. Unlike the other coin skills here, there is no limit and PrepareImpl is not
 * overridden.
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
	[PresidentAction(ActionType.BuildingSkill_getCoinRangeHouseSquares)]
	[MultiPlayAction(true)]
	public class GetCoinRangeSquareAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("coin")]
		protected int m_coin;
		
		private List<BuildingModel> m_buildings = new List<BuildingModel>();

		public GetCoinRangeSquareAction()
		{
		}

		public GetCoinRangeSquareAction(BuildingModel building)
		: base(building)
		{
		    m_buildings = new List<BuildingModel>();
		    var area = building.GetEffectArea();
		    var user = Session.current.user;
		    // From compatibility version 101 the session user's own buildings are used; otherwise
		    // the whole user.buildings collection is.
		    var buildings =  VersionContext.IsCompatibleWith(101)
                        ?
                            user.buildings.userBuildings[user].ToList()
                        :
                            Session.current.user.buildings.ToList();
		    // The list is materialised here, so ExecuteImpl reports exactly the buildings counted
		    // at construction.
		    m_buildings = buildings.Available().Where(x => x.IsPeopleSupplier()).Where(x => President.Models.IAreaExtensions.IsCollided(x.GetArea(), area)).ToList();

		    var skill = building.def.activeSkill as GetCoinRangeBuildingSquaresSkill;

		    int count = 0;
		    foreach (var it in m_buildings)
		    {
		        // Each building adds its number of area cells: two houses of 4 cells each at value
		        // 10 give 8 * 10 = 80 coin.
		        count += it.GetArea().Count;
		    }
		    float times = skill.skillParam.value;
		    m_coin = (int)(count * times);
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = GetValue(user.buildings);
			GetCoinRangeBuildingSquaresSkill skill = building.def.activeSkill as GetCoinRangeBuildingSquaresSkill;
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);
			var context = new Grid.SkillInvokeContext(building, m_buildings, () =>
			{ user.GetFee(new PriceModel(m_coin, 0, 0), 1f); })
			{
				coinReward = new CoinReward { value = m_coin }
			};
			user.Emit(UserModel.EventType.SKILL_INVOKE, context);
			return true;
		}
		
	}
}

namespace Core
{
	internal static class CoinRangeSquareExtensions
	{
		public static GetCoinRangeSquareAction GetCoinRangeSquare(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinRangeSquareAction(building));
		}
	}
}
