/*
 * Tutorial definitions read through SerializableField attributes that create models for tutorial
 * scenes. BuildingInstance places a building from a referenced def's default parameter at x, y
 * with a new hash. UserInstance describes a pseudo user. Its Create combines the serialized fields
 * with the last real user, taking the name, level and passport from that user when the matching
 * inherit flag is set.
 */
using UnityEngine;

using President.Models;

namespace President.Tutorial.Defs
{
    using Models.Defs;

    class BuildingInstance
    {
        [SerializableField("building")]
        Def<BuildingDef>.Ref m_building;

        [SerializableField("x")]
        public XorInt x;

        [SerializableField("y")]
        public XorInt y;

        [SerializableField("rotated")]
        public bool rotated;

        [SerializableField("user")]
        public XorInt user;

        public BuildingModel Create()
        {
            // A new hash is generated on each call, so two calls give two distinct models; the
            // version is 0. The owner is referenced by the user id.
            return new BuildingModel(m_building.Value.defaultParam, x, y, rotated, HashGenerator.defaultGenerator.Generate(), new Users.Ref(user), 0);
        }
    }

    /// <summary>
    /// Create passes this instance into UserModel, so the NPC timing values stay reachable from the
    /// created user.
    /// </summary>
    class UserInstance : INpcParameter
    {
        [SerializableField("id", "疑似ユーザのID")]
        protected int m_id;

        [SerializableField("name", "疑似ユーザの名前"), Optional]
        protected TranslateModel m_name;

        [SerializableField("inheritName", "名前を本物のユーザから継承する"), Optional]
        protected bool m_inheritName;

        [SerializableField("buildingColor", "建物カラー")]
        protected ColorModel m_buildingColor;

        [SerializableField("nameColor", "名前の色")]
        protected ColorModel m_nameColor;

        [SerializableField("level", "レベル"), Optional]
        protected Def<LevelDef>.Ref m_level;

        [SerializableField("inheritLevel", "レベルを本物のユーザから継承する"), Optional]
        protected bool m_inheritLevel;

        [SerializableField("coin", "コイン")]
        protected int m_coin;

        [SerializableField("gold", "ゴールド")]
        protected int m_gold;

        [SerializableField("point", "バトルポイント")]
        protected int m_point;

        [SerializableField("isNpc", "NPCフラグ")]
        protected bool m_isNpc;

        [SerializableField("npcDuration", "NPCの行動間隔"), Optional]
        protected int m_npcDuration;

        [SerializableField("npcDurationError", "NPCの行動間隔誤差"), Optional]
        protected float m_npcDurationError;

        public int npcDuration { get { return m_npcDuration; } }

        public float npcDurationError { get { return m_npcDurationError; } }

        [SerializableField("inheritPassport"), Optional]
        protected bool m_inheritPassport;

        [SerializableField("visitorId"), Optional]
        protected int m_visitorId;

        [SerializableField("teamId"), Optional]
        public XorInt m_teamId;

        /// <summary>
        /// lastUser must be non-null, because its company is always read even when no inherit flag
        /// is set. With m_inheritName true the name comes from lastUser; otherwise m_name is used.
        /// </summary>
        public UserModel Create(UserModel lastUser)
        {
            return new UserModel(
                m_id,
                m_inheritName ? lastUser.name : m_name,
                m_buildingColor,
                m_nameColor,
                m_inheritLevel ? lastUser.level.Reference : m_level,
                m_coin,
                m_gold,
                m_point,
                m_isNpc,
                m_inheritPassport ? lastUser.passport : new PassportModel(m_visitorId),
                this,
                lastUser.company.Reference
                );
        }
    }
}
