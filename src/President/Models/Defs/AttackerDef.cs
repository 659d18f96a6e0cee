/*
 * Describes an attacker type read from a string-keyed dictionary: its display name, the building
 * types it can attack, counterattack and defence settings, size, asset and sprite paths, sounds,
 * attack motion, and targeting and search tuning. Deserialize requires name, attackableTypes,
 * scale, filePath and id, and reads the other keys only when present, so their field initializers
 * act as defaults. Most properties return the stored values; scale turns an integer percentage
 * into a factor, and sprite builds its SpriteRepresentation once and caches it.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class AttackerDef : Def<AttackerDef>, IStaticSerializable
    {
        [SerializableField("name", direction: "アタッカー名")]
        private TranslateModel m_name;

        /// <summary>
        /// Because "attackableTypes" is read by direct indexing, the data always replaces this
        /// three-type default; a value that is not a list sets the field to null.
        /// </summary>
        [SerializableField("attackableTypes", direction:"攻撃できる建物の種類")]
        private List<AttackerAttackableTypes> m_attackableBuildingTypes = new List<AttackerAttackableTypes>{AttackerAttackableTypes.RESIDENTIAL,AttackerAttackableTypes.COMMERCIAL,AttackerAttackableTypes.HEAD_OFFICE};

        /// <summary>
        /// When the key is absent the attacker counterattacks by default.
        /// </summary>
        [SerializableField("canCounterattack", direction: "ディフェンダーに対して反撃するか")]
        [TemporaryOptional]
        private bool m_canCounterattack = true;

        [SerializableField("defenceType", direction: "防衛タイプ(一致するものが防衛対象)")]
        [TemporaryOptional]
        private string m_defenseType;

        /// <summary>
        /// Stored as an integer percentage; the scale property divides by 100.
        /// </summary>
        [SerializableField("scale", direction: "アタッカーのサイズ")]
        private int m_scale;

        [SerializableField("description", direction: "説明")]
        [Optional]
        private TranslateModel m_description;

        [SerializableField("isHuman", direction : "人型のアタッカーか(建物攻撃時のポジションに影響)")]
        [Optional]
        protected bool m_isHuman;

        [SerializableField("filePath", direction: "アセットのパス")]
        protected TranslateModel m_filePath;

        /// <summary>
        /// This default sprite name is used when the data has no imageFileName.
        /// </summary>
        [TemporaryOptional]
        [SerializableField("imageFileName")]
        protected TranslateModel m_spriteFilePath = new TranslateModel("CB_UI_Full_Chara07_A_002");

        /// <summary>
        /// Not serialized; the sprite property fills it on first read.
        /// </summary>
        protected SpriteRepresentation m_sprite;

        [Optional]
        [SerializableField("attackSoundFile", direction: "攻撃の音")]
        protected string m_attackSoundFile = "178_e_at_attack";

        /// <summary>
        /// Left null when the data has no critical sound.
        /// </summary>
        [SerializableField("criticalAttackSoundFile", direction: "クリティカル攻撃の音")]
        [Optional]
        protected string m_criticalAttackSoundFile;

        /// <summary>
        /// Default motion used when the data names none.
        /// </summary>
        [SerializableField("attackMotionName", direction: "攻撃モーション名")]
        [Optional]
        protected string m_attackMotionName = "attack_02_loop";

        /// <summary>
        /// 経路探索時のターゲッティング数にかける係数
        /// </summary>
        [Optional]
        [SerializableField("targetingMultiplier", direction: "経路探索時にターゲッティング数にかける係数")]
        protected float m_targetingMultiplier = 1f;

        /// <summary>
        /// アタッカーを攻撃対象とする距離
        /// </summary>
        [Optional]
        [SerializableField("searchRange", direction: "アタッカーを攻撃対象とする距離")]
        protected float m_searchRange = 3f;

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            object obj = null;
            obj = dic["name"];
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
            obj = dic["attackableTypes"];
            // Each element goes through DeserializeEnum and is cast through int to the enum type,
            // keeping the data's order.
            if (obj is IList) { m_attackableBuildingTypes = new List<AttackerAttackableTypes>(((ICollection)obj).Count); foreach (var elem  in ((IList)obj)) {
                    var t = (AttackerAttackableTypes)(int)ObjSerializer.DeserializeEnum(ctx, typeof(AttackerAttackableTypes), elem);
                    m_attackableBuildingTypes.Add(t);
                }
            } else { m_attackableBuildingTypes = null; }
            if (dic.TryGetValue("canCounterattack", out obj))
                m_canCounterattack = (Convert.ToBoolean(obj));
            if (dic.TryGetValue("defenceType", out obj))
                m_defenseType = obj is string ? (string)obj : ((string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), obj)));
            obj = dic["scale"];
            // Read as a plain int, unlike the id fields, which are wrapped in XorInt.
            m_scale = Convert.ToInt32(obj);
            if (dic.TryGetValue("description", out obj))
                m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
            if (dic.TryGetValue("isHuman", out obj))
                m_isHuman = Convert.ToBoolean(obj);
            obj = dic["filePath"];
            m_filePath = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
            if (dic.TryGetValue("imageFileName", out obj))
                m_spriteFilePath = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
            if (dic.TryGetValue("attackSoundFile", out obj))
                m_attackSoundFile = obj is string ? (string)obj : ((string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), obj)));
            if (dic.TryGetValue("criticalAttackSoundFile", out obj))
                m_criticalAttackSoundFile = obj is string ? (string)obj : ((string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), obj)));
            if (dic.TryGetValue("attackMotionName", out obj))
                m_attackMotionName = obj is string ? (string)obj : ((string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), obj)));
            if (dic.TryGetValue("targetingMultiplier", out obj))
                m_targetingMultiplier = Convert.ToSingle(obj);
            if (dic.TryGetValue("searchRange", out obj))
                m_searchRange = Convert.ToSingle(obj);
            // The id is required; only the compatible version "v" may be missing.
            obj = dic["id"];
            m_id = new XorInt(Convert.ToInt32(obj), ctx);
            if (dic.TryGetValue("v", out obj))
                m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
        }

        public string name
        {
            get { return m_name; }
        }

        public List<AttackerAttackableTypes> attackableBuildingTypes
        {
            // Hands back the stored list itself, which is null if the data held a non-list value.
            get { return m_attackableBuildingTypes; }
        }

        public bool canCounterattack
        {
            get { return m_canCounterattack; }
        }

        public string defenseType
        {
            get { return m_defenseType; }
        }

        public float scale
        {
            // Float division keeps the fraction, so a stored 80 gives 0.8 and 150 gives 1.5.
            get { return (float)m_scale / 100f; }
        }

        public string description
        {
            get { return m_description; }
        }

        public bool isHuman
        {
            get { return m_isHuman; }
        }

        public string filePath
        {
            get { return m_filePath; }
        }

        public SpriteRepresentation sprite
        {
            // The first read builds the full-size specialist sprite from the stored path and
            // caches it through ??; later reads reuse it.
            get { return this.m_sprite ?? (this.m_sprite = SpriteRepresentation.SpecialistFull(m_spriteFilePath)); }
        }
        
        public string attackSoundFile
        {
            get { return this.m_attackSoundFile; }
        }

        public string criticalAttackSoundFile { get { return m_criticalAttackSoundFile; } }

        public string attackMotionName
        {
            get { return m_attackMotionName; }
        }

        public float targetingMultiplier
        {
            get { return m_targetingMultiplier; }
        }

        public float searchRange
        {
            get { return m_searchRange; }
        }
    }
}
