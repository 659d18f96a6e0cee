/*
 * Defines conditions judged on a single BuildingModel: its people count or rate, whether it can be
 * promoted, time since completion, its footprint's field types, and which supporting buildings are
 * available. Each class fills its fields from a raw dictionary where "id", "value" and
 * "incrementable" are optional and any class-specific key is read as required. The id- and
 * type-based classes keep a list of definition refs, and in OnDeserialize they copy its ids into a
 * HashSet that GetCurrentValue and IsEffected consult, so that hook must run after Deserialize
 * before either is used. The two Support classes differ from the two Effective ones only in
 * skipping the model's own entry. Most classes pin GetTargetValue to 1 and return 0 or 1, and some
 * use the serialized value as a threshold instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Models = President.Models;
using Defs = President.Models.Defs;
using Stopwatch = System.Diagnostics.Stopwatch;
using President;
using UnityEngine.SceneManagement;
using System.Text;

namespace President.Models
{
    /// <summary>
    /// 対象建築物設定の条件
    /// </summary>
    public abstract class TargetBuildingCondtion : Condition<BuildingModel>
    {
        protected TargetBuildingCondtion() : base() { }

        /// <summary>
        /// Formats the result of GetTargetValue, so subclasses that pin it to 1 show 1.
        /// </summary>
        public override string GetSkillDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.PASSIVESKILL_TRIGGER_PEOPLE), GetTargetValue());
        }
    }

    /// <summary>
    /// 建物の人口を設定する
    /// </summary>
    [SubClass(ConditionType.TARGET_BUILDING_PEOPLE)]
    [StaticSerializable]
    public class BuildingPeopleCondtion : TargetBuildingCondtion, IStaticSerializable
    {
        public BuildingPeopleCondtion() : base() { }

        #region implements IStaticSerializable

        /// <summary>
        /// All keys are optional here; a missing "value" keeps the default target of 1.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                // The number is wrapped with the context, the same way every class here stores
                // value.
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        /// <summary>
        /// Unlike the 0/1 conditions, this returns the raw people count and keeps the serialized
        /// target, so with value 30 a building of 25 people fails and one of 30 passes.
        /// </summary>
        public override int GetCurrentValue(BuildingModel model)
        {
            return IHasBuildingParameterExtensions.GetPeople(model);
        }

        public override string GetDescription()
        {
            return string.Format("建物の人口を{0}にする", GetTargetValue());
        }
    }

    /// <summary>
    /// 指定ID配列の建物が有効条件
    /// </summary>
    [SubClass(ConditionType.HAS_EFFECTIVE_BUILDING_ID)]
    [StaticSerializable]
    public class BuildingHasEffectiveBuildingId : TargetBuildingCondtion, IStaticSerializable, IDeserializationHandler
    {
        /// <summary>
        /// 有効化する建築物ID配列
        /// </summary>
        [SerializableField("buildingIds")]
        protected List<Def<Defs.BuildingDef>.Ref> m_buildingIds;

        /// <summary>
        /// 有効化する建築物ID配列
        /// </summary>
        private HashSet<int> m_buildingIdsSet;

        /// <summary>
        /// Builds the lookup set from the refs' ids; it requires m_buildingIds to be non-null and
        /// must run after Deserialize, or GetCurrentValue and IsEffected see a null set.
        /// </summary>
        void IDeserializationHandler.OnDeserialize()
        {
            m_buildingIdsSet = new HashSet<int>(m_buildingIds.Select(x => x.id));
        }

        #region implements IStaticSerializable

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            // "buildingIds" is required; a value that is not a list leaves the refs null rather
            // than empty.
            value = dic["buildingIds"];
            var ids = value as IList;
            if (ids == null)
            {
                m_buildingIds = null;
            }
            else
            {
                m_buildingIds = new List<Def<Defs.BuildingDef>.Ref>(ids.Count);
                for (int i = 0; i < ids.Count; ++i)
                {
                    // Each raw id is converted to int and wrapped together with the context before
                    // becoming a definition ref.
                    var val = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(ids[i]), ctx));
                    m_buildingIds.Add(val);
                }
            }
            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        /// <summary>
        /// Exposes the deserialized list itself, so changes through it do not reach buildingIdsSet
        /// until OnDeserialize runs again.
        /// </summary>
        public List<Def<Defs.BuildingDef>.Ref> buildingIds { get { return m_buildingIds; } }

        /// <summary>
        /// Null until OnDeserialize has run.
        /// </summary>
        public HashSet<int> buildingIdsSet { get { return m_buildingIdsSet;} }

        /// <summary>
        /// Formats the pinned target value of 1 into the shared people message; the listed ids are
        /// not part of the text.
        /// </summary>
        public override string GetDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
        }

        /// <summary>
        /// Pinned to 1, so the serialized value plays no part in validity here.
        /// </summary>
        public override int GetTargetValue()
        {
            return 1;
        }

        public override int GetCurrentValue(BuildingModel model)
        {
            // Returns 1 at the first supporting building whose definition id is listed and which
            // is available; an empty supportings list or no match gives 0. For ids {3, 8} and
            // supportings of definitions 5 and 8 where only the 8 is available, the result is 1.
            foreach (var targetBuilding in model.supportings)
            {
                var id = targetBuilding.defId;
                if (m_buildingIdsSet.Contains(id))
                {
                    if (targetBuilding.available)
                    {
                        return 1;
                    }
                }
            }
            return 0;
        }

        public override bool IsEffected(BuildingModel self, BuildingModel target)
        {
            // Ignores self and checks only the target's definition id against the set.
            return buildingIdsSet.Contains(target.defId);
        }
    }

    /// <summary>
    /// 指定建物カテゴリの建物が有効条件
    /// </summary>
    [SubClass(ConditionType.HAS_EFFECTIVE_BUILDING_TYPE)]
    [StaticSerializable]
    public class BuildingHasEffectiveBuildingType : TargetBuildingCondtion, IStaticSerializable, IDeserializationHandler
    {
        /// <summary>
        /// 有効化する建築物タイプ配列
        /// </summary>
        [SerializableField("buildingTypes")]
        protected List<Def<Defs.BuildingTypeDef>.Ref> m_buildingTypes;

        /// <summary>
        /// 有効化する建築物タイプID集合
        /// </summary>
        private HashSet<int> m_buildingTypeIdsSet;

        /// <summary>
        /// Same precondition as the id-based set: m_buildingTypes must be non-null and this must
        /// follow Deserialize.
        /// </summary>
        void IDeserializationHandler.OnDeserialize()
        {
            m_buildingTypeIdsSet = new HashSet<int>(m_buildingTypes.Select(x => x.id));
        }

        #region implements IStaticSerializable

        /// <summary>
        /// Mirrors the id-based Deserialize, but each list element is a building type id.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            // "buildingTypes" is required; a value that is not a list leaves m_buildingTypes null.
            value = dic["buildingTypes"];

            var ids = value as IList;
            if (ids == null)
            {
                m_buildingTypes = null;
            }
            else
            {
                m_buildingTypes = new List<Def<Defs.BuildingTypeDef>.Ref>(ids.Count);
                for (int i = 0; i < ids.Count; ++i)
                {
                    var val = new Def<Defs.BuildingTypeDef>.Ref(new XorInt(Convert.ToInt32(ids[i]), ctx));
                    m_buildingTypes.Add(val);
                }
            }
            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        /// <summary>
        /// Returns the deserialized list itself; buildingTypeIdsSet is a separate set of its ids
        /// built once in OnDeserialize.
        /// </summary>
        public List<Def<Defs.BuildingTypeDef>.Ref> buildingTypes { get { return m_buildingTypes; } }

        public HashSet<int> buildingTypeIdsSet { get { return m_buildingTypeIdsSet; } }

        public override string GetDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
        }

        public override int GetTargetValue()
        {
            return 1;
        }

        /// <summary>
        /// Same scan as the id-based effective check but by category; the model itself is not
        /// excluded, so a building can satisfy this through its own entry if it appears in
        /// supportings.
        /// </summary>
        public override int GetCurrentValue(BuildingModel model)
        {
            foreach (var targetBuilding in model.supportings)
            {
                // Matches on the type id from the building's definition, so any building of a
                // listed category counts, not just one specific definition.
                var id = targetBuilding.def.typeId;
                if (m_buildingTypeIdsSet.Contains(id))
                {
                    if (targetBuilding.available)
                    {
                        return 1;
                    }
                }
            }
            return 0;
        }

        public override bool IsEffected(BuildingModel self, BuildingModel target)
        {
            // Like GetCurrentValue, compares the target's type id, not its definition id.
            return buildingTypeIdsSet.Contains(target.def.typeId);
        }
    }

    /// <summary>
    /// 建物の隣接設定
    /// </summary>
    [StaticSerializable]
    [SubClass(ConditionType.HAS_SUPPORT_BUILDING_TYPE)]
    public class BuildingHasSupportBuildingType : TargetBuildingCondtion, IStaticSerializable, IDeserializationHandler
    {
        /// <summary>
        /// 有効化する建築物タイプ配列
        /// </summary>
        [SerializableField("buildingTypes")]
        protected List<Def<Defs.BuildingTypeDef>.Ref> m_buildingTypes;

        /// <summary>
        /// 有効化する建築物タイプID集合
        /// </summary>
        private HashSet<int> m_buildingTypeIdsSet;

        void IDeserializationHandler.OnDeserialize()
        {
            m_buildingTypeIdsSet = new HashSet<int>(m_buildingTypes.Select(x => x.id));
        }

        #region implements IStaticSerializable

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            value = dic["buildingTypes"];

            var ids = value as IList;
            if (ids == null)
            {
                m_buildingTypes = null;
            }
            else
            {
                m_buildingTypes = new List<Def<Defs.BuildingTypeDef>.Ref>(ids.Count);
                for (int i = 0; i < ids.Count; ++i)
                {
                    var val = new Def<Defs.BuildingTypeDef>.Ref(new XorInt(Convert.ToInt32(ids[i]), ctx));
                    m_buildingTypes.Add(val);
                }
            }
            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        public List<Def<Defs.BuildingTypeDef>.Ref> buildingTypes { get { return m_buildingTypes; } }

        public HashSet<int> buildingTypeIdsSet { get { return m_buildingTypeIdsSet; } }

        public override string GetDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
        }

        public override int GetTargetValue()
        {
            return 1;
        }

        public override int GetCurrentValue(BuildingModel model)
        {
            // Walks supportings in order and stops at the first listed, available entry other than
            // the building itself; with no such entry the result is 0.
            foreach (var targetBuilding in model.supportings)
            {
                var id = targetBuilding.def.typeId;
                if (m_buildingTypeIdsSet.Contains(id))
                {
                    // Unlike the Effective variants, an entry whose hash equals the model's own is
                    // skipped, so a building of a listed type never satisfies the condition by
                    // supporting itself.
                    if (targetBuilding.hash != model.hash && targetBuilding.available)
                    {
                        return 1;
                    }
                }
            }
            return 0;
        }

        public override bool IsEffected(BuildingModel self, BuildingModel target)
        {
            // Matches by type id whether or not target is self or available; only GetCurrentValue
            // applies those checks.
            return buildingTypeIdsSet.Contains(target.def.typeId);
        }
    }

    /// <summary>
    /// 建物の隣接設定
    /// </summary>
    [SubClass(ConditionType.HAS_SUPPORT_BUILDING_ID)]
    [StaticSerializable]
    public class BuildingHasSupportBuildingId : TargetBuildingCondtion, IStaticSerializable, IDeserializationHandler
    {
        /// <summary>
        /// 有効化する建築物ID配列
        /// </summary>
        [SerializableField("buildingIds")]
        protected List<Def<Defs.BuildingDef>.Ref> m_buildingIds;

        /// <summary>
        /// 有効化する建築物ID配列
        /// </summary>
        private HashSet<int> m_buildingIdsSet;

        void IDeserializationHandler.OnDeserialize()
        {
            m_buildingIdsSet = new HashSet<int>(m_buildingIds.Select(x => x.id));
        }

        #region implements IStaticSerializable

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            value = dic["buildingIds"];
            var ids = value as IList;
            if (ids == null)
            {
                m_buildingIds = null;
            }
            else
            {
                m_buildingIds = new List<Def<Defs.BuildingDef>.Ref>(ids.Count);
                for (int i = 0; i < ids.Count; ++i)
                {
                    var val = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(ids[i]), ctx));
                    m_buildingIds.Add(val);
                }
            }
            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        public List<Def<Defs.BuildingDef>.Ref> buildingIds { get { return m_buildingIds; } }

        public HashSet<int> buildingIdsSet { get { return m_buildingIdsSet;} }

        public override string GetDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
        }

        public override int GetTargetValue()
        {
            return 1;
        }

        public override int GetCurrentValue(BuildingModel model)
        {
            // For ids {3} and supportings holding the model itself (definition 3) and another
            // available definition-3 building, the self entry is skipped and the other yields 1.
            foreach (var targetBuilding in model.supportings)
            {
                var id = targetBuilding.defId;
                if (m_buildingIdsSet.Contains(id))
                {
                    // Same self-exclusion by hash as the type-based support check, applied to
                    // definition ids.
                    if (targetBuilding.hash != model.hash && targetBuilding.available)
                    {
                        return 1;
                    }
                }
            }
            return 0;
        }

        public override bool IsEffected(BuildingModel self, BuildingModel target)
        {
            // Ignores self; only membership of the target's definition id is checked.
            return buildingIdsSet.Contains(target.defId);
        }
    }

    /// <summary>
    /// 建物の昇進条件
    /// </summary>
    [StaticSerializable]
    [SubClass(ConditionType.CAN_EVOLVE_HOUSE)]
    public class BuildingCanEvolveHouse : TargetBuildingCondtion, IStaticSerializable
    {
        #region implements IStaticSerializable

        /// <summary>
        /// Reads only the shared optional keys; "value" here holds the people-rate threshold in
        /// percent.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        public override string GetDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
        }

        /// <summary>
        /// Pinned to 1, so value serves only as the threshold inside GetCurrentValue.
        /// </summary>
        public override int GetTargetValue()
        {
            return 1;
        }

        /// <summary>
        /// Both gates must pass, the people-rate threshold first and then the promotion check;
        /// either failing gives 0.
        /// </summary>
        public override int GetCurrentValue(BuildingModel model)
        {
            // The owning user is resolved through the current session and passed to
            // CanGetPromotion.
            var user = model.user.GetValue(Session.current);

            // peopleRate is scaled to percent: with value 80, a rate of 0.75 gives 75 and fails
            // before promotion is checked, while 0.8 gives 80 and moves on.
            if (model.peopleRate * 100 < value)
            {
                return 0;
            }

            //昇進判定
            if (model.CanGetPromotion(user))
            {
                return 1;
            }

            // Reached when the rate threshold is met but CanGetPromotion(user) is false.
            return 0;
        }
    }

    /// <summary>
    /// 建物の人口率条件
    /// </summary>
    [StaticSerializable]
    [SubClass(ConditionType.HAS_OVER_PEOPLE_RATE)]
    public class BuildingHasOverPeopleRate : TargetBuildingCondtion, IStaticSerializable
    {
        #region implements IStaticSerializable

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        public override string GetDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
        }

        public override int GetTargetValue()
        {
            return 1;
        }

        /// <summary>
        /// Same percent threshold without the promotion check; the comparison is strict, so a rate
        /// of exactly value/100 returns 1, for example 0.5 against value 50.
        /// </summary>
        public override int GetCurrentValue(BuildingModel model)
        {
            if (model.peopleRate * 100 < value)
            {
                return 0;
            }
            return 1;
        }
    }

    /// <summary>
    /// 建物進捗時間
    /// </summary>
    [StaticSerializable]
    [SubClass(ConditionType.TO_PROGRESS_TIME)]
    public class BuildingToProgressTime : TargetBuildingCondtion, IStaticSerializable
    {
        /// <summary>
        /// 判定する時間
        /// </summary>
        [SerializableField("time", "判定する時間")]
        protected TimeSpan m_time;

        #region implements IStaticSerializable

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            // "time" is required; the other keys are optional.
            value = dic["time"];
            m_time = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), value);
            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        /// <summary>
        /// The deserialized window, which GetCurrentValue adds to the building's completion time.
        /// </summary>
        public TimeSpan time { get { return m_time; } }

        public override string GetDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
        }

        public override int GetTargetValue()
        {
            return 1;
        }

        public override int GetCurrentValue(BuildingModel model)
        {
            // Returns 1 while the current time is at or before completion plus time: with a time
            // of one hour, 30 minutes after completion gives 1 and 90 minutes gives 0.
            if (TimeProvider.time <= model.completedAt + time)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// 建物進捗時間
    /// </summary>
    [StaticSerializable]
    [SubClass(ConditionType.FROM_PROGRESS_TIME)]
    public class BuildingFromProgressTime : TargetBuildingCondtion, IStaticSerializable
    {
        /// <summary>
        /// 判定する時間
        /// </summary>
        [SerializableField("time", "判定する時間")]
        protected TimeSpan m_time;

        #region implements IStaticSerializable

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            value = dic["time"];
            m_time = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), value);
            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        public TimeSpan time { get { return m_time; } }

        public override string GetDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
        }

        public override int GetTargetValue()
        {
            return 1;
        }

        /// <summary>
        /// Returns 1 from completion plus time onward: with a time of one hour, 30 minutes after
        /// completion gives 0 and 90 minutes gives 1.
        /// </summary>
        public override int GetCurrentValue(BuildingModel model)
        {
            // The reverse window of BuildingToProgressTime; at exactly completedAt plus time both
            // classes return 1.
            if (TimeProvider.time >= model.completedAt + time)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// 指定フィールドに配置される
    /// </summary>
    [StaticSerializable]
    [SubClass(ConditionType.PLACE_FIELD_TYPE_BUILDING)]
    public class PlaceFieldTypeBuildingCondition : TargetBuildingCondtion, IStaticSerializable
    {
        /// <summary>
        /// 指定フィールドタイプ
        /// </summary>
        [SerializableField("fieldId", "指定フィールドタイプ")]
        protected Def<Defs.FieldTypeDef>.Ref m_field;

        #region implements IStaticSerializable

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            // "fieldId" is required; the other keys are optional.
            value = dic["fieldId"];
            m_field = new Def<Defs.FieldTypeDef>.Ref(new XorInt(Convert.ToInt32(value), ctx));
            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        public Defs.FieldTypeDef field { get { return m_field.Value; } }

        /// <summary>
        /// Uses the shared people message with the target value; the field type appears only in the
        /// skill description.
        /// </summary>
        public override string GetDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
        }

        /// <summary>
        /// Skill text names the required field type instead of the target value used by the base
        /// TargetBuildingCondtion.
        /// </summary>
        public override string GetSkillDescription()
        {
            return string.Format(GameString.GetString(Message.Common_msg.FIELD_PLACE_CONDITION_SKILL_DESCRIPTION), field.name);
        }

        /// <summary>
        /// Pinned to 1 because GetCurrentValue returns only 0 or 1.
        /// </summary>
        public override int GetTargetValue()
        {
            return 1;
        }

        public override int GetCurrentValue(BuildingModel model)
        {
            // The field map comes from the owner's area, so the same footprint can match on one
            // user's map and not on another's.
            var user = model.user.GetValue(Session.current);
            var areaField = Models.Defs.AreaFieldTypeDef.GetArea(user.area.def);
            // Each footprint point is rounded to grid coordinates and mapped to a field type; the
            // result is 1 if any cell has the required type, so a building that only partly
            // overlaps it still counts.
            return Core.BuildingGeometryExtensions.GetArea(model).Select(x => areaField.GetFieldType(Round.ToInt(x.x), Round.ToInt(x.y))).Contains(field) ? 1 : 0;
        }
    }

    /// <summary>
    /// 未実装の条件(いったん仮）
    /// </summary>
    [StaticSerializable]
    [SubClass(ConditionType.NOT_IMPLEMENTED)]
    public class NotImplementedCondition : Condition, IStaticSerializable
    {
        #region implements IStaticSerializable

        /// <summary>
        /// Reads only the shared optional keys; because it derives from Condition directly, this
        /// class has no GetCurrentValue and keeps every base default.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        public override bool IsEffected(BuildingModel self, BuildingModel target)
        {
            return false;
        }
    }
}
