/*
 * Defines an active skill read from static data: its skill type, a translated description and the
 * staff it belongs to. Deserialize fills the fields from a dictionary keyed by the names given in
 * the SerializableField attributes. The dictionary also supplies "id" and an optional "v" for the
 * compatible version. Numeric values are wrapped in XorInt using the serialization context.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace President.Models.Defs
{
    [StaticSerializableAttribute]
    public class ActiveSkillDef : Def<ActiveSkillDef>, IStaticSerializable
    {
        #region StaticSerializable
        [SerializableFieldAttribute("identifier", "スキルタイプ")]
        protected SkillType m_identifier;

        [SerializableFieldAttribute("description", "アクションスキルの説明")]
        protected TranslateModel m_description;

        [SerializableFieldAttribute("staffId", "スタッフID")]
        protected Def<StaffDef>.Ref m_staffId;

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            Dictionary<string, object> dict = o as Dictionary<string, object>;
            object obj = null;

            // The dictionary indexer throws KeyNotFoundException for a missing key; only "v" below
            // is read with TryGetValue and may be absent.
            obj = dict["identifier"];
            m_identifier = (SkillType)ObjSerializer.DeserializeEnum(ctx, typeof(SkillType), obj);

            obj = dict["description"];
            m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);

            obj = dict["staffId"];
            m_staffId = new Def<StaffDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));

            obj = dict["id"];
            m_id = new XorInt(Convert.ToInt32(obj), ctx);

            if (dict.TryGetValue("v", out obj)) {
                m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
            }
        }
        #endregion

        public SkillType identifier { get { return m_identifier; } }
        /// <summary>
        /// Exposes the description as a string through TranslateModel's explicit cast.
        /// </summary>
        public string description { get { return (string)m_description; } }
        public StaffDef staff { get { return m_staffId.Value; } }
    }
}
