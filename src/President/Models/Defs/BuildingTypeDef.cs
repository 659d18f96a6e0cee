/*
 * Holds the flags and colours of each building type, read from static data, plus a table of effect
 * values between pairs of building types. Each Deserialize takes a Dictionary<string, object>.
 * Required keys are read with the indexer, and optional keys with TryGetValue, so a missing
 * optional key leaves its field at the default. BuildingTypeEffectDef.Get passes each lookup to a
 * BuildingTypeEffectIndexer, fetched on first use, which keys every element by its two type ids as
 * elements are added or removed. A pair with no entry gets the shared Null instance, whose value
 * is 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;

namespace President.Models.Defs
{
    /// <summary>
    /// Describes one kind of building. Every flag and colour is set only by Deserialize, and the
    /// public properties expose them read-only.
    /// </summary>
    [StaticSerializable]
    public class BuildingTypeDef : Def<BuildingTypeDef>, IStaticSerializable 
    {
        [SerializableField("name", "説明")]
        protected TranslateModel         m_name;

        [SerializableField("viewColor", "視聴者モード用")]
        protected ColorModel             m_color;

        [SerializableField("effectColor", "イメージ影響色")]
        protected ColorModel             m_effectColor;

        /// <summary>
        /// Marked optional: when the type key is absent, Deserialize leaves this field at the
        /// FeelingType default.
        /// </summary>
        [SerializableField("type", "イメージタイプ")]
        [Optional]
        protected FeelingType            m_type;

        [SerializableField("isRoad", "道路かどうか")]
        protected bool             m_isRoad;

        [SerializableField("isWater", "水路かどうか")]
        protected bool             m_isWater;

        [SerializableField("isBridge", "橋かどうか")]
        protected bool             m_isBridge;

        [SerializableField("isObject", "isObject?")]
        protected bool             m_isObject;

        [SerializableField("isHead", "本社かどうか")]
        protected bool             m_isHead;

        [SerializableField("isBranch", "支社かどうか")]
        protected bool             m_isBranch;

        [SerializableField("moveable", "移動可能かどうか")]
        protected bool             m_isMoveable;
        
        [SerializableField("sellable", "売却可能かどうか")]
        protected bool             m_sellable;
        
        [SerializableField("storable", "倉庫に収納可能かどうか")]
        protected bool             m_storable;
        
        [SerializableField("continuable", "連続で建築可能かどうか")]
        protected bool             m_continuable;
        
        [SerializableField("isPrevention", "防災施設かどうか")]
        protected bool             m_isPrevention;

        [SerializableField("isPark", "公園かどうか")]
        protected bool             m_isPark;

        [SerializableField("isPublic", "公共施設かどうか")]
        protected bool             m_isPublic;
        
        /// <summary>
        /// Read with TryGetValue, like isFlag and disableSkillBoost, so a row without this key
        /// gives false.
        /// </summary>
        [SerializableField("isTeamShare", "共有建物か")]
        [TemporaryOptional]
        protected bool             m_isShared;
        
        [SerializableField("isFlag", "フラグ建物か")]
        [TemporaryOptional]
        protected bool             m_isFlag;
        
        /// <summary>
        /// Stored inverted: usableSkillBoost returns its negation, so a row without
        /// disableSkillBoost counts as usable.
        /// </summary>
        [SerializableField("disableSkillBoost", "スキル時短可能な建物か")]
        [TemporaryOptional]
        protected bool             m_disableSkillBoost;

        public BuildingTypeDef() {
        }
        
        /// <summary>
        /// A row that lacks any required key throws KeyNotFoundException. Fields are filled in key
        /// order, so the fields read before the failing key are already set when the exception
        /// leaves.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            object fieldObject = null;
            fieldObject = dict["name"];
            m_name = (TranslateModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), fieldObject));
            fieldObject = dict["viewColor"];
            m_color = (ColorModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ColorModel), fieldObject));
            fieldObject = dict["effectColor"];
            m_effectColor = (ColorModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ColorModel), fieldObject));
            {
                // The braces only limit scope. DeserializeEnum returns an object, which is cast to
                // Int32 and then to FeelingType.
                if(dict.TryGetValue("type", out fieldObject))
                {
                    m_type = (FeelingType)(System.Int32)(ObjSerializer.DeserializeEnum(ctx, typeof(FeelingType), fieldObject));
                }
            }
            fieldObject = dict["isRoad"];
            m_isRoad = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["isWater"];
            m_isWater = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["isBridge"];
            m_isBridge = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["isObject"];
            m_isObject = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["isHead"];
            m_isHead = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["isBranch"];
            m_isBranch = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["moveable"];
            m_isMoveable = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["sellable"];
            m_sellable = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["storable"];
            m_storable = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["continuable"];
            m_continuable = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["isPrevention"];
            m_isPrevention = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["isPark"];
            m_isPark = System.Convert.ToBoolean(fieldObject);
            fieldObject = dict["isPublic"];
            m_isPublic = System.Convert.ToBoolean(fieldObject);
            if(dict.TryGetValue("isTeamShare", out fieldObject))
            {
                m_isShared = System.Convert.ToBoolean(fieldObject);
            }

            if(dict.TryGetValue("isFlag", out fieldObject))
            {
                m_isFlag = System.Convert.ToBoolean(fieldObject);
            }
            
            if(dict.TryGetValue("disableSkillBoost", out fieldObject))
            {
                m_disableSkillBoost = System.Convert.ToBoolean(fieldObject);
            }
            
            // id and v fill fields inherited from Def. The v key is optional and sets
            // m_compatibleVersion only when present.
            fieldObject = dict["id"];
            m_id = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            if(dict.TryGetValue("v", out fieldObject)) 
            {
                m_compatibleVersion = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            }
        }

        /// <summary>
        /// Each read converts the TranslateModel to a string through the model's explicit cast.
        /// </summary>
        public string            name { get { return (string)m_name; } }
        public Color             color { get { return m_color.color; } }
        public ColorModel        effectColor { get { return m_effectColor; } }
        public FeelingType       type { get { return m_type; } }
        public bool              isRoad { get { return m_isRoad; } }
        public bool              isWater { get { return m_isWater; } }
        public bool              isBridge { get { return m_isBridge; } }
        public bool              isObject { get { return m_isObject; } }
        public bool              isHead { get { return m_isHead; } }
        public bool              isBranch { get { return m_isBranch; } }
        public bool              isMoveable { get { return m_isMoveable; } }
        public bool              sellable { get { return m_sellable; } }
        public bool              storable { get { return m_storable; } }
        public bool              continuable { get { return m_continuable; } }
        public bool              isPrevention { get { return m_isPrevention; } }
        public bool              isPark { get { return m_isPark;} }
        public bool              isPublic { get { return m_isPublic; } }
        public bool              isShared { get { return m_isShared; } }
        public bool              isFlag { get { return m_isFlag; } }
        public bool              usableSkillBoost { get { return !m_disableSkillBoost; } }

        /// <summary>
        /// True when the type is flagged as head or as branch; either flag alone is enough.
        /// </summary>
        public bool attachable
        {
            get { return m_isHead || m_isBranch; }
        }
    }

    /// <summary>
    /// One row of the type-to-type effect table: buildingType acting on targetType, with a float
    /// value.
    /// </summary>
    [StaticSerializable]
    public class BuildingTypeEffectDef : Def<BuildingTypeEffectDef>
        , IStaticSerializable
    {
        [SerializableField("buildingTypeId")]
        private Def<BuildingTypeDef>.Ref m_buildingType = null;

        [SerializableField("targetTypeId")]
        private Def<BuildingTypeDef>.Ref m_targetTypeId = null;

        [SerializableField("effect", "自身への影響")]
        protected XorFloat m_value;

        /// <summary>
        /// Get returns this for any pair without a row, so callers never receive null from it. Its
        /// value and rateForOthers are 0.
        /// </summary>
        public static readonly BuildingTypeEffectDef Null = new BuildingTypeEffectDef(0);

        public BuildingTypeEffectDef() {
        }

        /// <summary>
        /// Used only to build Null. The float is converted to XorFloat on assignment.
        /// </summary>
        private BuildingTypeEffectDef(float rate) {
            m_value = rate;
        }
        
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            object fieldObject = null;
            fieldObject = dict["buildingTypeId"];
            m_buildingType = new Def<BuildingTypeDef>.Ref(new XorInt(System.Convert.ToInt32(fieldObject), ctx));
            fieldObject = dict["targetTypeId"];
            m_targetTypeId = new Def<BuildingTypeDef>.Ref(new XorInt(System.Convert.ToInt32(fieldObject), ctx));
            fieldObject = dict["effect"];
            m_value = (XorFloat)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), fieldObject));
            fieldObject = dict["id"];
            m_id = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            if(dict.TryGetValue("v", out fieldObject)) 
            {
                m_compatibleVersion = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            }
        }

        public BuildingTypeDef buildingType { get { return m_buildingType.Value; } }
        public BuildingTypeDef targetType { get { return m_targetTypeId.Value; } }
        public float value { get { return m_value; } }

        /// <summary>
        /// Reads the same stored value as value; the two properties differ only in name.
        /// </summary>
        public float rateForOthers {  get { return m_value; } }

        /// <summary>
        /// Order matters: (A, B) and (B, A) are different keys, so a row for A acting on B says
        /// nothing about B acting on A. The indexer is fetched once and kept in
        /// s_buildingTypeEffectIndexer for later calls.
        /// </summary>
        public static BuildingTypeEffectDef Get(BuildingTypeDef type1, BuildingTypeDef type2) {
            if (s_buildingTypeEffectIndexer == null) {
                s_buildingTypeEffectIndexer = Def<BuildingTypeEffectDef>.Indexer<BuildingTypeEffectIndexer>();
            }

            return s_buildingTypeEffectIndexer.Get(type1, type2);
        }

        private static BuildingTypeEffectIndexer s_buildingTypeEffectIndexer;
    }
}

namespace Core
{
    using President.Models.Defs;

    /// <summary>
    /// Each key is the source id shifted left by 8 bits, ORed with the target id. For example, ids
    /// 3 and 5 give 768 | 5 = 773. Pairs map to distinct keys only while the target id stays within
    /// 0 to 255.
    /// </summary>
    internal class BuildingTypeEffectIndexer : President.Models.Defs.Indexer<BuildingTypeEffectDef> {
        private Dictionary<int, BuildingTypeEffectDef> m_dic = new Dictionary<int, BuildingTypeEffectDef>();

        public override void OnAddElement(BuildingTypeEffectDef o) {
            // A second row for the same pair replaces the first one in the dictionary.
            m_dic[(o.buildingType.id << 8) | o.targetType.id] = o;
        }

        public override void OnRemoveElement(BuildingTypeEffectDef o) {
            m_dic.Remove((o.buildingType.id << 8) | o.targetType.id);
        }

        public BuildingTypeEffectDef Get(BuildingTypeDef type1, BuildingTypeDef type2) {
            BuildingTypeEffectDef result = null;
            // Both ids are read before the lookup, so a null type1 or type2 throws a
            // NullReferenceException.
            if (m_dic.TryGetValue((type1.id << 8) | type2.id, out result)) {
                return result;
            }
            
            return BuildingTypeEffectDef.Null;
        }
    }
}
