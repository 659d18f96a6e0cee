/*
 * Stores a building in inventory as a definition reference, a level and a count, rebuilding its
 * BuildingParameterDef from the first two on every access. CompareTo orders stored buildings by a
 * fixed sequence of yes/no traits: road, electricity, water, people and coin supplier, item
 * producer, then non-prevention. The first trait on which two buildings differ decides, and the
 * building that has it sorts first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using President.Models.Defs;

namespace President.Models
{
    public class StorageBuildingModel : ModelBase, IHasBuildingParameter, IComparable<StorageBuildingModel>
    {
        /// <summary>
        /// Holds one trait for this building and the other for a single comparison step.
        /// </summary>
        public class ComparePair
        {
            public bool first;
            public bool second;
            public ComparePair(bool f, bool s)
            {
                first = f;
                second = s;
            }
        }
        [SerializableField("buildingId")]
        protected Def<BuildingDef>.Ref m_def;
        [SerializableField("level")]
        protected XorInt m_level;
        [SerializableField("count")][Optional]
        public XorInt count = 1;
        public StorageBuildingModel()
        {
        }
        public StorageBuildingModel(BuildingModel model)
        {
            m_def = model.buildingParam.building.Reference;
            m_level = model.buildingParam.level;
            count = (int)1;
        }
        public StorageBuildingModel(BuildingParameterDef def, int num)
        {
            m_def = def.building.Reference;
            m_level = def.level;
            count = num;
        }

        BuildingParameterDef IHasBuildingParameter.buildingParam
        {
            get { return def; }
        }
        public BuildingParameterDef def
        {
            // Looks up the def from the stored definition and level on each read, without caching.
            get { return BuildingParameterDef.Get(m_def.Value, m_level); }
        }
        public BuildingParameterDef building
        {
            get { return def; }
        }
        public int CompareTo(StorageBuildingModel model)
        {
            var i = 0;
            foreach (var p in CompareList(model))
            {
                // The pairs come from a lazy iterator, so later traits are computed only while
                // earlier ones tie; a road compared with a non-road returns -1 at the first pair.
                i = BoolCompare(p.first, p.second);
                if (i != 0)
                    return i;
            }
            return 0;
        }
        private int BoolCompare(bool a, bool b)
        {
            // True sorts before false: (true, false) gives -1, (false, true) gives 1, equal flags
            // give 0.
            if (a && !b) return -1;
            else if (!a && b) return 1;
            return 0;
        }
        private IEnumerable<ComparePair> CompareList(StorageBuildingModel model)
        {
            yield return new ComparePair(this.def.building.isKindOfRoad, model.def.building.isKindOfRoad);
            yield return new ComparePair(this.IsElectricitySupplier(), model.IsElectricitySupplier());
            yield return new ComparePair(this.IsWaterSupplier(), model.IsWaterSupplier());
            yield return new ComparePair(this.IsPeopleSupplier(), model.IsPeopleSupplier());
            yield return new ComparePair(this.IsCoinSupplier(), model.IsCoinSupplier());
            // Counts as one trait when the def has either generated or product items.
            yield return new ComparePair(this.def.HasGenerateItem() || this.def.HasProductItem(), model.def.HasGenerateItem() || model.def.HasProductItem());
            // Negated so that non-prevention buildings sort before prevention ones.
            yield return new ComparePair(!this.def.building.type.isPrevention, !model.def.building.type.isPrevention);
        }
    }
}
