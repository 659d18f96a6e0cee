/*
 * Gives any holder of a building parameter set short accessors for its fields. It also adds
 * derived values such as net utility balance, coin per minute, perimeter length and the highest
 * reachable level. Most members just read buildingParam. The derived ones combine those reads, and
 * the supplier and capability tests classify a building by what it produces.
 */
using System;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
    public static class IHasBuildingParameterExtensions
    {
        public static Vector2      GetRawShape(this IHasBuildingParameter building)      => building.buildingParam.building.shape;
        /// <summary>
        /// Rotation is delegated to BuildingGeometryExtensions.GetRotatedShape; GetRawShape returns
        /// the shape without that step.
        /// </summary>
        public static Vector2      GetShape(this IHasBuildingParameter building, bool rot) => Core.BuildingGeometryExtensions.GetRotatedShape(building.buildingParam, rot);
        public static int          GetCost(this IHasBuildingParameter building)           => building.buildingParam.cost;
        public static int          GetCoin(this IHasBuildingParameter building)           => building.buildingParam.coin;
        /// <summary>
        /// A producer reports its output and ignores its need. Electricity 5 gives 5, while
        /// electricity 0 with a need of 3 gives -3.
        /// </summary>
        public static int          GetDiffElectricity(this IHasBuildingParameter building) => (GetElectricity(building) > 0 ? GetElectricity(building) : -GetNeedElectricity(building));
        /// <summary>
        /// Water follows the same rule: water 0 with a need of 2 gives -2.
        /// </summary>
        public static int          GetDiffWater(this IHasBuildingParameter building)       => (GetWater(building) > 0 ? GetWater(building) : -GetNeedWater(building));
        public static int          GetNeedElectricity(this IHasBuildingParameter building)=> building.buildingParam.needElectricity;
        public static int          GetNeedWater(this IHasBuildingParameter building)      => building.buildingParam.needWater;
        public static int          GetElectricity(this IHasBuildingParameter building)    => building.buildingParam.electricity;
        public static int          GetWater(this IHasBuildingParameter building)          => building.buildingParam.water;
        public static ScalableTimeSpan  GetNeedTime(this IHasBuildingParameter building) => building.buildingParam.needTime;
        public static Vector2      GetEffectRange(this IHasBuildingParameter building)    => building.buildingParam.effectRange;
        public static int          GetPeopleCapacity(this IHasBuildingParameter building) => building.buildingParam.peopleCapacity;
        public static int          GetPeople(this IHasBuildingParameter building)         => building.buildingParam.people;
        public static double       GetIncreaseCoinPerMin(this IHasBuildingParameter building) {
            var param = building.buildingParam;
            // The zero check returns 0 without dividing. Otherwise, 120 coins every 30 minutes
            // gives 4 per minute.
            return param.increaseCoin == 0
                ? 0 : param.increaseCoin / param.increaseTime.TotalMinutes;
        }
        public static ScalableTimeSpan  GetIncreaseTime(this IHasBuildingParameter building) => building.buildingParam.increaseTime;
        public static double       GetIncreaseCoin(this IHasBuildingParameter building)       => building.buildingParam.increaseCoin;
        public static ScalableTimeSpan  GetBuyoutTime(this IHasBuildingParameter building) => building.buildingParam.buyoutTime;
        /// <summary>
        /// Perimeter of the unrotated footprint: a 2 by 3 shape gives 2*2 + 3*2 = 10.
        /// </summary>
        public static int          GetNeighboringCount(this IHasBuildingParameter building) { var shape = building.GetShape(false); return (int)(shape.x*2 + shape.y*2); }
        public static bool         CanProduceCoin(this IHasBuildingParameter building) => building.GetIncreaseCoin() > 0 && building.GetIncreaseTime() > TimeSpan.Zero;
        /// <summary>
        /// Wider than CanProduceCoin: buildings with people capacity and head buildings also count,
        /// mirroring the COIN test in AttackableBuildingIndexer.
        /// </summary>
        public static bool         CanProduceCoinByAttack(this IHasBuildingParameter building) => building.CanProduceCoin() || building.GetPeopleCapacity() > 0 || building.buildingParam.IsHead();
        /// <summary>
        /// Requires zero build time and a type that is not head, so head buildings never finish on
        /// their own even when their time is zero.
        /// </summary>
        public static bool         CanCompleteAutomatically(this IHasBuildingParameter building) => building.GetNeedTime().Equals(TimeSpan.Zero) && !building.buildingParam.building.type.isHead;
        /// <summary>
        /// Uses the same condition as CanProduceCoin.
        /// </summary>
        public static bool         IsCoinSupplier(this IHasBuildingParameter building) => building.GetIncreaseCoin() > 0 && building.GetIncreaseTime() > TimeSpan.Zero;
        public static bool         IsPeopleSupplier(this IHasBuildingParameter building) => building.GetPeopleCapacity() > 0;
        public static bool         IsElectricitySupplier(this IHasBuildingParameter building) => building.GetElectricity() > 0;
        public static bool         IsWaterSupplier(this IHasBuildingParameter building) => building.GetWater() > 0;

        // 公園または公共施設であるならばtrueを返します
        public static bool         IsParkOrPublic(this IHasBuildingParameter building) { var t = building.buildingParam.building.type; return t.isPark || t.isPublic; }
        // 施設効果を与えることができる状態ならtrueを返します
        public static bool         IsEffective(this IHasBuildingParameter building) => building.IsPeopleSupplier();

        public static int          GetProductItemNum(this IHasBuildingParameter building) => building.buildingParam.productItemNum;

        public static int GetLevel(this IHasBuildingParameter self)
        {
            return self.buildingParam.level;
        }

        public static int GetMaxLevel(this IHasBuildingParameter self)
        {
            var last = self.buildingParam;

            // Follows the GetNext chain to its end and reports the level of the last parameter
            // reached. The loop is capped at 1000 steps, so a longer chain reports the level after
            // 1000 steps.
            for (var i = 0; i < 1000; ++i)
            {
                var next = Core.BuildingParameterExtensions.GetNext(last);

                if (next == null)
                    break;

                last = next;
            }

            return last.GetLevel();
        }

        public static PriceModel GetLevelUpPrice(this IHasBuildingParameter building) => building.buildingParam.levelUpPrice;

        public static bool IsProductSupplier(this IHasBuildingParameter building) => building.HasProductItem();
        /// <summary>
        /// A building counts as an item supplier if it has a product item or generates items;
        /// IsProductSupplier checks only the first of these.
        /// </summary>
        public static bool IsItemSupplier(this IHasBuildingParameter building) => building.HasProductItem() || building.HasGenerateItem();
    }
}
