/*
 * Describes one building promotion in progress, in three forms chosen on deserialization by the
 * string "type" field: NONE, LEVEL_UP and PROMOTION. Callers pass the building being promoted as
 * IHasBuildingParameter and ask for wall height, needed and remaining time, water and electricity
 * use, people figures, the combined shape and the parameter def it becomes. The level-up form
 * derives its answers from the previous or next step of the building's own parameter, while the
 * normal form reads them from a BuildingPromotionDef and keeps references to the material
 * buildings it consumes. Remaining time in both is the needed time minus the time since startedAt
 * on TimeProvider, so it goes negative once the promotion is overdue.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Core;

namespace President.Models
{
    /// <summary>
    /// The "type" string maps to NoneBuildingPromotionModel, LevelUpPromotionModel or
    /// NormalBuildingPromotionModel through their SubClass attributes.
    /// </summary>
    [SuperClass(typeof(BuildingPromotionModel.Type), "type", SuperClassAttribute.Type.STRING)]
    public abstract class BuildingPromotionModel
    {
        public enum Type
        {
            NONE,
            PROMOTION,
            LEVEL_UP,
        }

        //--------------------------------------------------------------------------
        // serialize fields
        //--------------------------------------------------------------------------
        [SerializableField("startedAt", "昇格開始時刻")]
        protected DateTime m_startedAt;


        public BuildingPromotionModel()
        {
        }

        public BuildingPromotionModel(DateTime startedAt)
        {
            m_startedAt = startedAt;
        }

        public DateTime startedAt
        {
            get { return m_startedAt; }
            set { m_startedAt = value; }
        }
        /// <summary>
        /// Measured against TimeProvider.time: started at 10:00 with the provider at 10:15 gives 15
        /// minutes.
        /// </summary>
        public TimeSpan elapsedTime { get { return TimeProvider.time - startedAt; } }

        /// <summary>
        /// NONE and LEVEL_UP inherit this PROMOTION default; only the normal form takes its type
        /// from its def.
        /// </summary>
        public virtual Defs.BuildingPromotionType GetPromotionType() { return Defs.BuildingPromotionType.PROMOTION; }
        public abstract int PromoteBuildingsPeopleSum(IHasBuildingParameter param);
        public abstract int GetPeopleSupply(IHasBuildingParameter param);
        public abstract int GetWallHeight(IHasBuildingParameter param);
        public abstract TimeSpan GetNeedTime(IHasBuildingParameter param);
        public abstract TimeSpan GetRemainingTime(IHasBuildingParameter param);
        public abstract Vector2 GetCombinedShape(IHasBuildingParameter param);
        public abstract Defs.BuildingParameterDef GetNextBuilding(IHasBuildingParameter param);
        public abstract int GetNeedWater(IHasBuildingParameter param);
        public abstract int GetNeedElectricity(IHasBuildingParameter param);
        public abstract IEnumerable<BuildingModel> GetMaterials(CollectionManager<BuildingModel> buildings);
        public abstract IEnumerable<CollectionManager<BuildingModel>.Ref> materials { get; }
    }

    /// <summary>
    /// Every query answers zero, empty or, for GetNextBuilding, null, so callers must handle a null
    /// next building.
    /// </summary>
    [SubClass(BuildingPromotionModel.Type.NONE)]
    public class NoneBuildingPromotionModel : BuildingPromotionModel
    {
        public override int PromoteBuildingsPeopleSum(IHasBuildingParameter param) { return 0; }
        public override int GetPeopleSupply(IHasBuildingParameter param) { return 0; }
        public override int GetWallHeight(IHasBuildingParameter param) { return 0; }
        public override TimeSpan GetNeedTime(IHasBuildingParameter param) { return TimeSpan.Zero; }
        public override TimeSpan GetRemainingTime(IHasBuildingParameter param) { return TimeSpan.Zero; }
        public override Vector2 GetCombinedShape(IHasBuildingParameter param) { return Vector2.zero; }
        public override Defs.BuildingParameterDef GetNextBuilding(IHasBuildingParameter param) { return null; }
        public override int GetNeedWater(IHasBuildingParameter param) { return 0; }
        public override int GetNeedElectricity(IHasBuildingParameter param) { return 0; }
        public override IEnumerable<CollectionManager<BuildingModel>.Ref> materials { get { return Enumerable.Empty<CollectionManager<BuildingModel>.Ref>(); } }
        public override IEnumerable<BuildingModel> GetMaterials(CollectionManager<BuildingModel> buildings)
        {
            // As an iterator this yields an empty sequence without touching the collection.
            yield break;
        }
    }

    [SubClass(BuildingPromotionModel.Type.LEVEL_UP)]
    public class LevelUpPromotionModel : BuildingPromotionModel
    {
        public LevelUpPromotionModel()
            : base()
        {
        }

        public LevelUpPromotionModel(DateTime startedAt)
            : base(startedAt)
        {
        }

        public override int GetWallHeight(IHasBuildingParameter param)
        {
            // Wall height is that of the next level, not the current one.
            var next = BuildingParameterExtensions.GetNext(param.buildingParam);
            return next.height;
        }

        public override TimeSpan GetNeedTime(IHasBuildingParameter param)
        {
            var next = BuildingParameterExtensions.GetNext(param.buildingParam);
            // The def's need time is converted to TimeSpan by an explicit cast.
            return (TimeSpan)next.GetNeedTime();
        }

        public override TimeSpan GetRemainingTime(IHasBuildingParameter param)
        {
            var next = BuildingParameterExtensions.GetNext(param.buildingParam);
            var needTime = (TimeSpan)next.GetNeedTime();
            // Example: a 30-minute need started 10 minutes ago leaves 20 minutes; after 40 minutes
            // it returns minus 10 minutes, since nothing clamps at zero.
            return needTime - (TimeProvider.time - startedAt);
        }

        public override int GetNeedWater(IHasBuildingParameter param)
        {
            // Unlike the normal form, water and electricity come from the building's own parameter
            // rather than the next level.
            return param.GetNeedWater();
        }

        public override int GetNeedElectricity(IHasBuildingParameter param)
        {
            return param.GetNeedElectricity();
        }

        public override int PromoteBuildingsPeopleSum(IHasBuildingParameter param)
        {
            // The people figures are those of the previous level of the building's parameter.
            var prev = BuildingParameterExtensions.GetPrev(param.buildingParam);
            return prev.GetPeopleCapacity();
        }

        public override int GetPeopleSupply(IHasBuildingParameter param)
        {
            var prev = BuildingParameterExtensions.GetPrev(param.buildingParam);
            return prev.GetPeople();
        }

        public override Vector2 GetCombinedShape(IHasBuildingParameter param)
        {
            // A level-up keeps the building's raw shape; no rotation is applied.
            return param.GetRawShape();
        }

        public override IEnumerable<BuildingModel> GetMaterials(CollectionManager<BuildingModel> buildings)
        {
            // A level-up consumes no other buildings, so both material views are empty.
            return Enumerable.Empty<BuildingModel>();
        }

        public override IEnumerable<CollectionManager<BuildingModel>.Ref> materials { get { return Enumerable.Empty<CollectionManager<BuildingModel>.Ref>(); } }

        public override Defs.BuildingParameterDef GetNextBuilding(IHasBuildingParameter param)
        {
            return BuildingParameterExtensions.GetNext(param.buildingParam);
        }
    }

    [SubClass(Type.PROMOTION)]
    public class NormalBuildingPromotionModel : BuildingPromotionModel
    {
        [SerializableField("promotionId", "昇格中に使用しているDef")]
        protected Def<Defs.BuildingPromotionDef>.Ref m_promotionDef;
        /// <summary>
        /// Records whether the finished building must be turned once more after completion;
        /// GetCombinedShape uses it.
        /// </summary>
        [SerializableField("rotation", "完成後に出来上がった建物に対してさらに回転をかける必要があるか")]
        protected bool m_rotation;
        /// <summary>
        /// References to the material buildings, resolved against a collection only when
        /// GetMaterials is called.
        /// </summary>
        [SerializableField("buildings")]
        protected List<CollectionManager<BuildingModel>.Ref> m_buildings;

        public NormalBuildingPromotionModel()
            : base()
        {
        }

        public NormalBuildingPromotionModel(Defs.BuildingPromotionDef promotionDef, DateTime startedAt, List<BuildingModel> materials, bool rotation)
            : base(startedAt)
        {
            // Only a reference to the def is stored; def resolves it on each read.
            m_promotionDef = promotionDef.Reference;
            // The material models are turned into references and copied into a new list.
            m_buildings = ModelReferences.References(materials).ToList();
            m_rotation = rotation;
        }

        public Defs.BuildingPromotionDef def { get { return m_promotionDef.Value; } }
        public bool rotation { get { return m_rotation; } }
        public List<CollectionManager<BuildingModel>.Ref> buildings { get { return m_buildings; } }

        public override Defs.BuildingPromotionType GetPromotionType()
        {
            // The type comes from the promotion def, so it can differ from the PROMOTION default.
            return def.type;
        }

        public override int GetWallHeight(IHasBuildingParameter param)
        {
            // Height, time and the next building all come from the def's target parameter,
            // ignoring param.
            return def.toParam.height;
        }

        public override TimeSpan GetNeedTime(IHasBuildingParameter param)
        {
            return (TimeSpan)def.needTime;
        }

        public override TimeSpan GetRemainingTime(IHasBuildingParameter param)
        {
            var needTime = (TimeSpan)def.needTime;
            // Same formula as the level-up form: need time minus the time elapsed since startedAt,
            // unclamped.
            return needTime - (TimeProvider.time - startedAt);
        }

        public override int GetNeedWater(IHasBuildingParameter param)
        {
            // Sums across every combined building in the def; two combines needing 3 water each
            // give 6.
            return def.combines.Select(x => x.building.GetNeedWater()).Sum();
        }

        public override int GetNeedElectricity(IHasBuildingParameter param)
        {
            return def.combines.Select(x => x.building.GetNeedElectricity()).Sum();
        }

        public override int PromoteBuildingsPeopleSum(IHasBuildingParameter param)
        {
            // People capacity and supply are likewise summed over the def's combines.
            return def.combines.Select(x => x.GetPeopleCapacity()).Sum();
        }

        public override int GetPeopleSupply(IHasBuildingParameter param)
        {
            return def.combines.Select(x => x.GetPeople()).Sum();
        }

        public override Vector2 GetCombinedShape(IHasBuildingParameter param)
        {
            // The target parameter's shape is rotated according to the stored rotation flag.
            return BuildingGeometryExtensions.GetRotatedShape((IHasBuildingDef)def.toParam, rotation);
        }

        public override IEnumerable<BuildingModel> GetMaterials(CollectionManager<BuildingModel> buildings)
        {
            // Resolves the stored references against the collection passed in.
            return this.buildings.Values(buildings);
        }

        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public override IEnumerable<CollectionManager<BuildingModel>.Ref> materials { get { return buildings; } }

        public override Defs.BuildingParameterDef GetNextBuilding(IHasBuildingParameter param)
        {
            return def.toParam;
        }
    }
}
