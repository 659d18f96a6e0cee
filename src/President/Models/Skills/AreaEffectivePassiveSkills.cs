/*
 * Building blocks for area passive skills. One filter interface decides, building by building,
 * whether a skill applies. Each resource (coin, water, electricity, item) has a value getter and a
 * rate getter as separate interfaces. Each Area interface joins the filter with one resource's two
 * getters, so code holding one reference can test a building and read both numbers.
 */
namespace President.Models.Skills
{
    /// <summary>
    /// A passive skill that works on the buildings for which IsEffect is true.
    /// </summary>
    public interface IHasEffectBuildingModel
    {
        bool IsEffect(BuildingModel target);
    }

    public interface IHasPassiveCoinRate
    {
        int GetCoinRate();
    }

    public interface IHasPassiveCoinValue
    {
        int GetCoinValue();
    }

    public interface WaterCountUpPassiveSkill
    {
        int GetWaterValue();
    }

    public interface WaterCountPercentUpPassiveSkill
    {
        int GetWaterRate();
    }

    public interface ElectricityCountUpPassiveSkill
    {
        int GetElectricityValue();
    }

    public interface ElectricityCountPercentUpPassiveSkill
    {
        int GetElectricityRate();
    }

    public interface ItemCountUpPassiveSkill
    {
        int GetItemValue();
    }

    public interface ItemCountPercentUpPassiveSkill
    {
        int GetItemRate();
    }

    /// <summary>
    /// Changes the coins of the buildings in its area (Buildings.areaCoinEffectivePassiveSkills).
    /// </summary>
    public interface AreaCoinEffectivePassiveSkill : IHasEffectBuildingModel, IHasPassiveCoinRate, IHasPassiveCoinValue
    {
    }

    /// <summary>
    /// The water version: IsEffect plus the water value and rate getters.
    /// </summary>
    public interface AreaWaterEffectivePassiveSkill : IHasEffectBuildingModel, WaterCountUpPassiveSkill, WaterCountPercentUpPassiveSkill
    {
    }

    public interface AreaElectricityEffectivePassiveSkill : IHasEffectBuildingModel, ElectricityCountUpPassiveSkill, ElectricityCountPercentUpPassiveSkill
    {
    }

    public interface AreaItemEffectivePassiveSkill : IHasEffectBuildingModel, ItemCountUpPassiveSkill, ItemCountPercentUpPassiveSkill
    {
    }
}
