/*
 * Holds a passive skill's type and up to three translatable description templates, read from a
 * dictionary by Deserialize, and formats the matching template for display. GetDescription picks a
 * template by whether the skill has a condition and whether it targets its owner, then fills it
 * with the caller's parameters.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;


namespace President.Models.Defs
{
    [StaticSerializable]
    public class PassiveSkillDef : Def<PassiveSkillDef>, IStaticSerializable
	{
        [SerializableField("identifier", "スキルタイプ")]
        protected PassiveSkillType m_identifier;
        
		[TemporaryOptional]
        [SerializableField("nonTriggerDescription", "条件なし自分へのパッシブスキルの説明")]
        protected TranslateModel m_noneCondtionTargetSelfDescription;

		[TemporaryOptional]
        [SerializableField("selfDescription", "条件あり自分へのパッシブスキルの説明")]
        protected TranslateModel m_targetSelfDescription;
		
        [SerializableField("otherDescription", "条件あり他人へのパッシブスキルの説明"), TemporaryOptional]
        protected TranslateModel m_targetOtherDescription;
        #region Properties
        public PassiveSkillType identifier{ get {return m_identifier;}}
        
        /// <summary>
        /// Each description property converts the stored TranslateModel to a string on every read.
        /// </summary>
        public string noneCondtionTargetSelfDescription{ get {return m_noneCondtionTargetSelfDescription;}}
        public string targetSelfDescription{ get {return m_targetSelfDescription;}}
        public string targetOtherDescription{ get {return m_targetOtherDescription;}}
        #endregion

        #region Methods
        /// <summary>
        /// identifier and id are required, so a missing key throws KeyNotFoundException. Each
        /// description is optional, and its field stays unset when its key is missing.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var d = o as Dictionary<string, object>;
            object v = null;
             
            v = d["identifier"];
            m_identifier = (PassiveSkillType)ObjSerializer.DeserializeEnum(ctx, typeof(PassiveSkillType), v);
            
            if (d.TryGetValue("nonTriggerDescription", out v))
            {
                m_noneCondtionTargetSelfDescription = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), v);
            }
            
            if (d.TryGetValue("selfDescription", out v))
            {
                m_targetSelfDescription = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), v);
            }

			if (d.TryGetValue("otherDescription", out v))
            {
                m_targetOtherDescription = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), v);
            }
             

            v = d["id"];
            m_id = new XorInt(Convert.ToInt32(v), ctx);

            if (d.TryGetValue("v", out v))
            {
                m_compatibleVersion = new XorInt(Convert.ToInt32(v), ctx);
            }
        }
		
        /// <summary>
        /// Only the self case depends on hasConditon; when isSelf is false, the other-target
        /// template is used either way. For example, hasConditon false and isSelf true formats
        /// noneCondtionTargetSelfDescription. The entries of param fill the template's {0}, {1}…
        /// placeholders in order.
        /// </summary>
        public string GetDescription(object[] param, bool hasConditon, bool isSelf)
        {
            if (hasConditon)
            {
                if (isSelf)
                    return string.Format(targetSelfDescription, param);
                else
                    return string.Format(targetOtherDescription, param);
            }
            else
            {
                if (isSelf)
                    return string.Format(noneCondtionTargetSelfDescription, param);
                else
                    return string.Format(targetOtherDescription, param);
            }
        }
		#endregion
    }
}
