/*
 * Links a building type to a mob definition, with a BuildingTypeMobType and a count, read from one
 * static data row. Deserialize requires buildingTypeId, mobId, type, count and id, and throws when
 * any of them is missing; only v is optional. The building type and the mob are held as Refs by id
 * and are resolved through Value when the properties are read.
 */
using System;
using System.Collections.Generic;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class BuildingTypeMobDef : Def<BuildingTypeMobDef>
        , IStaticSerializable
    {
        [SerializableField("buildingTypeId", "building type def")]
        protected Def<BuildingTypeDef>.Ref         m_buildingType;

        [SerializableField("mobId", "mob def")]
        protected Def<MobDef>.Ref                  m_mob;

        [SerializableField("type", "type")]
        protected BuildingTypeMobType              m_type;
        
        /// <summary>
        /// Stored as XorInt; the count property converts it to int on every read.
        /// </summary>
        [SerializableField("count")]
        private XorInt                      m_count;

        public BuildingTypeMobDef() {
        }
        
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            object fieldObject = null;
            fieldObject = dict["buildingTypeId"];
            m_buildingType = new Def<BuildingTypeDef>.Ref(new XorInt(System.Convert.ToInt32(fieldObject), ctx));
            fieldObject = dict["mobId"];
            m_mob = new Def<MobDef>.Ref(new XorInt(System.Convert.ToInt32(fieldObject), ctx));
            fieldObject = dict["type"];
            m_type = (BuildingTypeMobType)(System.Int32)(ObjSerializer.DeserializeEnum(ctx, typeof(BuildingTypeMobType), fieldObject));
            fieldObject = dict["count"];
            m_count = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            fieldObject = dict["id"];
            m_id = new XorInt(Convert.ToInt32(fieldObject), ctx);
            if(dict.TryGetValue("v", out fieldObject)) 
            {
                m_compatibleVersion = new XorInt(Convert.ToInt32(fieldObject), ctx);
            }
        }

        /// <summary>
        /// Each read goes through Ref.Value, so the lookup by id happens on access rather than at
        /// load.
        /// </summary>
        public BuildingTypeDef      buildingtype { get { return m_buildingType.Value; } }
        public MobDef               mob { get { return m_mob.Value; } }
        public BuildingTypeMobType  type { get { return m_type; } }
        public int                  count { get { return m_count; } }
    }
}
