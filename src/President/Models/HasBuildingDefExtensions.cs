/*
 * Extension helpers that read building flags, parameter defs and asset lists from a building
 * definition, plus count predicates on building parameters. The IHasBuildingDef versions answer
 * false or null when def is null, while the BuildingModel overloads read the model's own
 * properties. Asset queries use the shared static BuildingModel.isLower unless a value is passed.
 * TemporaryBoundBuilding wraps one parameter def as an IHasBuildingParameter.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
    public static class IHasBuildingDefExtensions
    {
        #region HasBuildingDef

        /// <summary>
        /// When the expression is statically typed BuildingModel, C# picks these overloads over the
        /// IHasBuildingDef ones, so they read the model's properties instead of going through def.
        /// </summary>
        public static bool IsRoad(this BuildingModel model)	{return model.isRoad;}
		public static bool IsBridge(this BuildingModel model) {return model.isBridge;}
		public static bool IsWaterway(this BuildingModel model)	{return model.isWaterway;}

		public static bool IsRoad(this IHasBuildingDef model)
        {
            return model.def != null && model.def.isRoad;
        }
		public static bool IsBridge(this IHasBuildingDef model)
		{
            return model.def != null && model.def.isBridge;
        }
		public static bool IsWaterway(this IHasBuildingDef model)
        {
            return model.def != null && model.def.isWaterway;
        }

        public static bool IsHead(this IHasBuildingDef model)
        {
            // A null def gives false; def.type is read without a null check.
            return model.def != null && model.def.type.isHead;
        }

        public static BuildingParameterDef GetDefaultParam(this IHasBuildingDef model)
        {
            return model.def == null ? null : model.def.defaultParam;
        }

        public static BuildingParameterDef GetLastParam(this IHasBuildingDef model)
        {
            return model.def == null ? null : model.def.lastParam;
        }

        /// <summary>
        /// Needs a non-null def, unlike the predicates above.
        /// </summary>
        public static IEnumerable<STuple<AssetLocation, AssetLocation>> GetAllAssets(this IHasBuildingDef model)
        {
            // Both rotations, at the shared BuildingModel.isLower setting.
            return model.def.GetRequiredAssets(false, BuildingModel.isLower).Concat(model.def.GetRequiredAssets(true, BuildingModel.isLower));
        }

        /// <summary>
        /// The constraint requires both interfaces, so def and the model's current rotation are
        /// both available; only that one rotation is returned.
        /// </summary>
        public static IEnumerable<STuple<AssetLocation, AssetLocation>> GetRequiredAssets<T>(this T model)
            where T : IHasBuildingDef, IBuildingModel
        {
            return model.GetRequiredAssets(BuildingModel.isLower);
        }

        public static IEnumerable<STuple<AssetLocation, AssetLocation>> GetRequiredAssets<T>(this T model, bool isLower)
            where T : IHasBuildingDef, IBuildingModel
        {
            return model.def.GetRequiredAssets(model.rotation, isLower);
        }

        #endregion

        /// <summary>
        /// This predicate and the ones below are true only for a strictly positive value, so zero
        /// or negative counts read as false.
        /// </summary>
        public static bool RequireElectricity(this IHasBuildingParameter self)
        {
            return self.GetNeedElectricity() > 0;
        }

        public static bool RequireWater(this IHasBuildingParameter self)
        {
            return self.GetNeedWater() > 0;
        }

        public static bool HasPeople(this IHasBuildingParameter self)
        {
            return self.GetPeople() > 0;
        }

        public static bool ReceivePeople(this IHasBuildingParameter self)
        {
            return self.GetPeopleCapacity() > 0;
        }

		public static bool HasCoin(this IHasBuildingParameter self)
		{
			return self.GetIncreaseCoin() > 0;
		}
    }

    /// <summary>
    /// Adapts a single parameter def to IHasBuildingParameter. It stores a Reference and resolves
    /// Value each time buildingParam is read.
    /// </summary>
    public class TemporaryBoundBuilding : IHasBuildingParameter
    {
        /// <summary>
        /// The building.
        /// </summary>
        Def<BuildingParameterDef>.Ref m_building;

        /// <summary>
        /// A BuildingDef binds to its defaultParam.
        /// </summary>
        public TemporaryBoundBuilding(BuildingDef building)
        {
            m_building = building.defaultParam.Reference;
        }

        public TemporaryBoundBuilding(BuildingParameterDef building)
        {
            m_building = building.Reference;
        }

        BuildingParameterDef IHasBuildingParameter.buildingParam
        {
            get
            {
                return m_building.Value;
            }
        }
    }
}
