/*
 * A read-only view of one level's numbers: the footprint and effect range as Vector2, resource
 * outputs and needs, people and coin figures, converted rewards, buyout time, price and rates,
 * item count and needTime. Only getters are declared, so nothing can change a level through this
 * interface.
 */
using System.Collections.Generic;
using UnityEngine;

namespace President.Models.Defs.Internals
{
    /// <summary>
    /// The values of one building level that BuildingParameterDef gives through this interface.
    /// </summary>
    public interface IBuildingParameter
    {
        Vector2 shape { get; }
        int cost { get; }
        Vector2 effectRange { get; }
        int electricity { get; }
        int water { get; }
        int needElectricity { get; }
        int needWater { get; }
        int peopleCapacity { get; }
        int people { get; }
        double increaseCoin { get; }
        int coin { get; }
        List<Reward> convertItems { get; }
        ScalableTimeSpan buyoutTime { get; }
        PriceModel buyoutPrice { get; }
        BuyoutRateDef buyoutRates { get; }
        int productItemNum { get; }
        ScalableTimeSpan needTime { get; }
    }
}
