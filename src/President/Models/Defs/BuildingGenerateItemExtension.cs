/*
 * Derives a building's automatic item production from the first BuildingGenerateItemDef of its
 * parameter level: the elapsed share of the production time, the items ready now, the time spent
 * toward the next item, and the items earned over an offline span within free capacity.
 * GetAmountOfChangeItem separately sums skill, supporter and area-skill adjustments to a base
 * count. The time-based helpers return zero when no such row exists.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;

using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using Core;

namespace President.Models.Defs
{
	public static class BuildingGenerateItemExtension
	{
		public static BuildingGenerateItemDef GetGenerateItem (this IHasBuildingParameter building)
		{
			return GetGenerateItems (building).FirstOrDefault ();
		}

		public static IEnumerable<BuildingGenerateItemDef> GetGenerateItems (this IHasBuildingParameter building)
		{
			return BuildingGenerateItemDef.Get (building.buildingParam);
		}

		public static bool HasGenerateItem (this IHasBuildingParameter building)
		{
			return GetGenerateItems (building).Any ();
		}

		/// <summary>
		/// アイテムが生成されるレートを取得する
		/// 0~1
		/// </summary>
		/// <returns>The rate of generate item.</returns>
		/// <param name="model">Model.</param>
		public static float GetRateOfGenerateItem (this BuildingModel model)
		{
			BuildingGenerateItemDef generateItem = model.GetGenerateItems ().FirstOrDefault();
			if (generateItem == null) {
				return 0;
			}
			// Casting to double keeps the tick division fractional; e.g. 30 of 60 minutes elapsed
			// gives 0.5, while 90 minutes is capped to 1.
			return Mathf.Min (1f, (float)((double)model.timeElapsedForProduce.Ticks / generateItem.time.Ticks));
		}


		public static CTuple<TimeSpan, int> GetConclusiveItemCount (this BuildingModel building)
		{
			BuildingGenerateItemDef generateItem = building.GetGenerateItems ().FirstOrDefault ();
			int numOfCollectableIetm = building.GetNumOfCollectableGenerateItem ();
			int numOfConclusiveItem = Mathf.Max (0, numOfCollectableIetm);
			if (generateItem == null) {
				return new CTuple<TimeSpan, int> (TimeSpan.Zero, 0);
			}
			// Elapsed time, capped at one cycle, minus the time already turned into ready items;
			// e.g. a 60-minute cycle, an item count of 4 and 40 minutes elapsed give 2 ready items
			// and 40 - 60/4*2 = 10 minutes toward the next.
			var remainTime = TimeSpan.FromTicks (Math.Min (building.timeElapsedForProduce.Ticks, generateItem.time.Ticks)) - TimeSpan.FromTicks (generateItem.time.Ticks / building.GetGenerateItemCount () * numOfCollectableIetm);
			return new CTuple<TimeSpan, int> (remainTime, numOfConclusiveItem);
		}
		

		public static int GetNumOfCollectableGenerateItem (this BuildingModel model)
		{
			BuildingGenerateItemDef generateItem = model.GetGenerateItems ().FirstOrDefault ();
			if (generateItem == null) {
				return 0;
			}
			// Capping at 1 limits the result to one cycle's count; e.g. a count of 5 at 0.5 gives
			// floor(2.5) = 2.
			float generateRate = Mathf.Min (
				1f,
				(float)(model.timeElapsedForProduce.TotalMilliseconds / generateItem.time.TotalMilliseconds));
			return (int)Mathf.Floor (model.GetGenerateItemCount () * generateRate);
		}

		public static int GetNumOfCollectableGenerateItemOffline (this BuildingModel model, TimeSpan totalTime, UserModel user)
		{
			BuildingGenerateItemDef generateItem = model.GetGenerateItems ().FirstOrDefault ();
			if (generateItem == null) {
				return 0;
			}
			// Not capped at 1, so a long absence earns several cycles: 150 minutes on a 60-minute
			// cycle with count 4 gives floor(10) = 10 before the capacity limit.
			float generateRate = (float)(totalTime.TotalMilliseconds / generateItem.time.TotalMilliseconds);
			// When the item's flag is set, the cap is the separate capacity minus its separate
			// held count; otherwise it is the general capacity minus GetCount. Either way the
			// result never exceeds the free slots.
			if (model.GetGenerateItem ().item.isAttacker) {
				return Mathf.Min (
					(int)Mathf.Floor (model.GetGenerateItemCount () * generateRate),
					user.items.capacityForAttacker - user.items.GetAttackerCount ());
			} else {
				return Mathf.Min (
					(int)Mathf.Floor (model.GetGenerateItemCount () * generateRate),
					user.items.capacity - user.items.GetCount ());
			}
		}



		/// 指定した建物からの効果でアイテム数に変化がある場合
		/// その最終結果を計算する
		public static int GetAmountOfChangeItem (this BuildingModel building, int baseItemNum)
		{
			// additional is a flat item delta and magnification a percentage; both sum the
			// contributions from every source below.
			int additional = 0;
			float magnification = 0;
			var PassiveSkills = building.availablePassiveSkills;
			if (PassiveSkills != null) {
				foreach (var skill in PassiveSkills) {
					switch (skill.descDef.identifier) {
					case PassiveSkillType.COLLECT_ITEM_PERSENT_UP:
						magnification += skill.skillParam.value;
						break;
					case PassiveSkillType.COLLECT_ITEM_PERSENT_DOWN:
						magnification -= skill.skillParam.value;
						break;
					case PassiveSkillType.COLLECT_ITEM_COUNT_UP:
						additional += (int)skill.skillParam.value;
						break;
					case PassiveSkillType.COLLECT_ITEM_COUNT_DOWN:
						additional -= (int)skill.skillParam.value;
						break;
					default:
						break;
					}
				}
			}

			// Supporter bonuses apply only under a compatible version context; each supporter
			// reports a rate and a flat value for this building.
			if (VersionContext.IsCompatibleWith (105)) {
				foreach (var supporter in building.supporters) {
					int addV = 0; 
					int addR = 0;
					supporter.GetIncreaseItemEffectedValue (building, out addR, out addV);
					additional += addV;
					magnification += addR;
				}
			}

			var effectiveSkills = Session.current.buildings.areaItemEffectivePassiveSkills.GetAll ()
				.Available()
				.SelectMany (x => x.availablePassiveSkills.OfType<AreaItemEffectivePassiveSkill> ())
				.Where (x => x.IsEffect (building));
			foreach (var skill in effectiveSkills) {
				additional += skill.GetItemValue ();
				magnification += skill.GetItemRate ();
			}

			// Returns only the change, not the new total; e.g. base 10, +20 percent and +1 gives 1
			// + RoundToInt(200 / 100) = 3.
			return additional + Mathf.RoundToInt ((baseItemNum * magnification) / 100);
		}
	}
}
