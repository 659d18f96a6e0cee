/*
 * Describes a passive skill attached to a building's parameters, and decides when the skill
 * applies and how it is described. Serialized fields hold the unlock level, a condition, the
 * target kind and an optional description override, and subclasses supply skillParam.
 * GetSkillDescription picks one text source in a fixed order, and otherwise formats descDef with
 * GetParams, HasCondition and IsSelf. The extension methods gate a skill by building level, by a
 * version-dependent user check and by user- or building-targeted conditions. The Has…Skill helpers
 * search a building's skills by descDef identifier or by subclass.
 */
namespace President.Models.Defs
{
    using System.Collections.Generic;
    using System.Linq;
    using Message;
    using President.Models.Skills.Passive;
    using UnityEngine;

    /// <summary>
    /// 建物パラメータに追加するスキルのモデル
    /// </summary>
    [SuperClass(typeof(PassiveSkillType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class BuildingPassiveSkill : IValidatable
    {
        /// <summary>
        /// 開放レベル
        /// </summary>
        [SerializableField("level")]
        [Optional]
        protected XorInt m_level;

        /// <summary>
        /// スキルの説明に使用される情報
        /// </summary>
        [SerializableField("skillId", "スキル種類")]
        protected Def<PassiveSkillDef>.Ref m_DescDef;

        /// <summary>
        /// スキルの発動条件
        /// </summary>
        [SerializableField("condition", "発動条件")]
        protected Condition m_condition;

        /// <summary>
        /// スキル効果対象のタイプ
        /// </summary>
        [SerializableField("effectedBuildingType", "効果対象のタイプ")]
        [Optional]
        protected EffectedBuildingType m_effectedBuildingType;

        /// <summary>
        /// 説明文のオーバーライド用変数
        /// </summary>
        [SerializableField("description", "パッシブスキルの説明")]
        [Optional]
        protected TranslateModel m_description;

        /// <summary>
        /// Receives the same "type" key that the class's SuperClass attribute names; no member in
        /// this class reads it.
        /// </summary>
        [SerializableField("type")]
        [Optional]
        private PassiveSkillType m_type;

        /// <summary>
        /// スキルパラメータ
        /// </summary>
        public abstract SkillParam skillParam { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected BuildingPassiveSkill()
        {
        }
        /// <summary>
        /// 検証メソッド
        /// </summary>
        void IValidatable.Validate()
        {
        }

        /// <summary>
        /// スキルレベルを返す
        /// </summary>
        public int level { get { return (int)m_level; } }

        /// <summary>
        /// スキルの説明に使用される情報を返す
        /// </summary>
        public PassiveSkillDef descDef { get { return m_DescDef.Value; } }

        /// <summary>
        /// トリガーされるのに必要な条件
        /// </summary>
        public Condition condition { get { return m_condition; } }

        /// <summary>
        /// スキル効果対象
        /// </summary>
        public EffectedBuildingType effectedBuildingType { get { return m_effectedBuildingType; } }

        /// <summary>
        /// The TranslateModel becomes a string through its implicit conversion, and
        /// GetSkillDescription treats a null or empty result as no override.
        /// </summary>
        public string description { get { return m_description; } }

        /// <summary>
        /// Sources are tried in order: a NotImplementedCondition yields the version error text,
        /// then a non-empty description override, then a subclass implementing
        /// IHasDescriptionAttribute, and only then descDef's formatted text. Moving the override
        /// check first would let it hide the version error.
        /// </summary>
        public string GetSkillDescription()
        {
            if (this.condition is NotImplementedCondition)
            {
                return GameString.GetString(Common_msg.VERSION_ERROR_ACTIVE_SKILL);
            }

            if (string.IsNullOrEmpty(this.description) == false)
            {
                return this.description;
            }

            if (this is IHasDescriptionAttribute)
            {
                return (this as IHasDescriptionAttribute).description;
            }

            return this.descDef.GetDescription(this.GetParams(), this.HasCondition(), this.IsSelf());
        }

        public bool HasCondition()
        {
            // NoneCondition is the only condition treated as absent; any other condition counts,
            // NotImplementedCondition included.
            return this.condition is NoneCondition == false;
        }

        public bool IsSelf()
        {
            return this.effectedBuildingType == EffectedBuildingType.SELF;
        }

        /// <summary>
        /// A skill affects its own building only when the type is SELF, and another building only
        /// when the type is OTHER and the condition accepts the pair. An unavailable source
        /// building affects nothing. Example: OTHER with self != target defers to
        /// condition.IsEffected, while OTHER with self == target returns false.
        /// </summary>
        public bool IsEffected(BuildingModel self, BuildingModel target)
        {
            if (!self.available) { return false; }

            if (self == target)
            {
                return this.effectedBuildingType == EffectedBuildingType.SELF;
            }

            if (this.effectedBuildingType != EffectedBuildingType.OTHER)
            {
                return false;
            }

            return this.condition.IsEffected(self, target);
        }

        /// <summary>
        /// Builds the format arguments for descDef.GetDescription. The four building conditions
        /// contribute building or building-type names, and any other real condition contributes its
        /// own description; skillParam.value always goes last. Example: a
        /// BuildingHasEffectiveBuildingId with two ids and value 1.5 gives [name1, name2, 1.5], and
        /// a NoneCondition gives just [1.5].
        /// </summary>
        public object[] GetParams()
        {
            List<object> list = new List<object>();

            if (this.condition is BuildingHasEffectiveBuildingId)
            {
                BuildingHasEffectiveBuildingId buildingHasEffectiveBuilding = this.condition as BuildingHasEffectiveBuildingId;

                foreach (Def<BuildingDef>.Ref r in buildingHasEffectiveBuilding.buildingIds)
                {
                    list.Add(r.Value.name);
                }
            }
            else if (this.condition is BuildingHasEffectiveBuildingType)
            {
                BuildingHasEffectiveBuildingType buildingHasEffectiveBuilding = this.condition as BuildingHasEffectiveBuildingType;

                foreach (Def<BuildingTypeDef>.Ref r in buildingHasEffectiveBuilding.buildingTypes)
                {
                    list.Add(r.Value.name);
                }
            }
            else if (this.condition is BuildingHasSupportBuildingId)
            {
                BuildingHasSupportBuildingId buildingHasSupportBuilding = this.condition as BuildingHasSupportBuildingId;

                foreach (Def<BuildingDef>.Ref r in buildingHasSupportBuilding.buildingIds)
                {
                    list.Add(r.Value.name);
                }
            }
            else if (this.condition is BuildingHasSupportBuildingType)
            {
                BuildingHasSupportBuildingType buildingHasSupportBuilding = this.condition as BuildingHasSupportBuildingType;

                foreach (Def<BuildingTypeDef>.Ref r in buildingHasSupportBuilding.buildingTypes)
                {
                    list.Add(r.Value.name);
                }
            }
            else if (this.HasCondition())
            {
                // Any other condition supplies a single description string as the only name
                // argument.
                string name = this.condition.GetSkillDescription();
                Debug.LogError(name + "is" + this.condition.GetType());
                list.Add(name);
            }

            // The value is always the last element, so its index equals the number of names added
            // above.
            list.Add(this.skillParam.value);

            return list.ToArray();
        }

        /// <summary>
        /// Does nothing here; subclasses may override it to adjust the supply value and rate in
        /// place through the ref parameters.
        /// </summary>
        public virtual void ManipulatePeopleSupply(ref int changedValue, ref float changedValueRate)
        {

        }

        /// <summary>
        /// Returns null when skillParam is not a T, so callers must check the result.
        /// </summary>
        public T GetCustomSkillParam<T>() where T : SkillParam
        {
            return this.skillParam as T;
        }

        /// <summary>
        /// Parameter block shared by the skills; value and increaseTime are both optional
        /// serialized fields.
        /// </summary>
        public class SkillParam
        {
            /// <summary>
            /// 流通量。
            /// </summary>
            [SerializableField("value", "渡す引数")]
            [Optional]
            protected XorFloat m_value;

            /// <summary>
            /// インターバル
            /// </summary>
            [SerializableField("increaseTime", "回収にかかるインターバル")]
            [Optional]
            protected ScalableTimeSpan m_increaseTime;

            public SkillParam()
            {
            }

            public float value { get { return (float)m_value; } }

            public ScalableTimeSpan increaseTime { get { return m_increaseTime; } }
        }
    }

    /// <summary>
    /// Extension class for BuildingPassiveSkill.
    /// </summary>
    public static class BuildingPassiveSkillExtensions
    {
        /// <summary>
        /// スキルが解放されているか判定
        /// </summary>
        /// <param name="skill">スキル</param>
        /// <param name="user">評価するユーザ</param>
        /// <param name="model">評価する建物</param>
        /// <returns>レベルを満たしている場合は真を返す</returns>
        public static bool IsUnlocked(this BuildingPassiveSkill skill, UserModel user, BuildingModel model)
        {
            // Only the building level is compared, and user is not consulted. Example: a level 3
            // building unlocks skills of level 3 or lower.
            return model.level >= skill.level;
        }

        /// <summary>
        /// スキルが解放・発動しているか判定
        /// </summary>
        /// <param name="skill">スキル</param>
        /// <param name="user">評価するユーザ</param>
        /// <param name="model">評価する建物</param>
        /// <returns>評価条件を満たしている場合に真を返す</returns>
        public static bool IsAvailable(this BuildingPassiveSkill skill, UserModel user, BuildingModel model)
        {
            // When the version check against 107 fails, a missing user or a user id of 0 makes the
            // skill unavailable before any other test runs.
            if (VersionContext.IsCompatibleWith(107) == false)
            {
                if (user == null || user.id == 0)
                {
                    return false;
                }
            }
            // Past the level test, a NotImplementedCondition is never available. User-targeted
            // conditions are decided by the user alone, building-targeted ones by the building
            // alone, and every other condition is available once the level is met.
            if (model.level < skill.level)
            {
                return false;
            }

            if (skill.condition is NotImplementedCondition)
            {
                return false;
            }

            if (skill.condition is TargetUserCondtion)
            {
                var userCond = skill.condition as TargetUserCondtion;
                if (userCond != null)
                {
                    return userCond.IsValidWithoutProgress(user);
                }
            }
            if (skill.condition is TargetBuildingCondtion)
            {
                var buildingCond = skill.condition as TargetBuildingCondtion;
                if (buildingCond != null)
                {
                    return buildingCond.IsValidWithoutProgress(model);
                }
            }
            return true;
        }

        /// <summary>
        /// 建物が保持する有効なスキルのみを返す拡張メソッド
        /// </summary>
        public static IEnumerable<BuildingPassiveSkill> GetAvailableSkills(this IEnumerable<BuildingPassiveSkill> skills, UserModel user, BuildingModel building)
        {
            // Applies the same user guard as IsAvailable, once for the whole sequence. Where is
            // deferred, so each IsAvailable call runs only when the result is enumerated.
            if (VersionContext.IsCompatibleWith(107) == false)
            {
                if (user == null || user.id == 0)
                {
                    return Enumerable.Empty<BuildingPassiveSkill>();
                }
            }
            return skills.Where(x => x.IsAvailable(user, building));
        }

        /// <summary>
        /// 発送系のスキルを持っているか判定する。
        /// </summary>
        public static bool HasShippingSkill(this BuildingModel model)
        {
            // Like the other Has…Skill helpers, this delegates to HasAnySkill with a fixed skill
            // type.
            return HasAnySkill(model, PassiveSkillType.SHIPPING);
        }

        public static bool HasMarketSkill(this BuildingModel model)
        {
            return HasAnySkill(model, PassiveSkillType.MARKET);
        }

        /// <summary>
        /// <para>工場関連のスキルを保有しているかどうかを返す</para>
        /// </summary>
        public static bool HasPlantSkill(this BuildingModel model)
        {
            return HasAnySkill(model, PassiveSkillType.PLANT_ITEM) || HasAnySkill(model, PassiveSkillType.CREATE_SABOTEUR);
        }

        /// <summary>
        /// 特定のスキルを持っているかを判定する拡張メソッド
        /// </summary>
        public static bool HasAnySkill(this BuildingModel model, PassiveSkillType skill)
        {
            // Searches availablePassiveSkills by descDef.identifier. Returns false when the
            // building is unavailable or the list is null.
            return model.available && model.availablePassiveSkills != null && model.availablePassiveSkills.Any(x => x.descDef.identifier == skill);
        }

        /// <summary>
        /// <para>防衛系のスキル（建物が攻撃を受けたときに効果を発揮するスキル）を持っているかどうかを返します</para>
        /// </summary>
        public static bool HasDefenseSkill(this BuildingModel model)
        {
            // Unlike HasAnySkill, this filters def.passiveSkills itself through
            // GetAvailableSkills, using the user resolved from the current session. It matches by
            // the subclass AttackDefensePassiveSkill rather than by identifier.
            if (model.def.passiveSkills == null)
            {
                return false;
            }
            var passives = model.def.passiveSkills.GetAvailableSkills(model.user.GetValue(Session.current), model);
            return model.available && (passives != null && passives.Any(x => x is AttackDefensePassiveSkill));
        }
    }
}
