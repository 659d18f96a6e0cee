/*
 * Mission conditions that advance on mob events. The abstract base accepts only
 * MobController.MobEvent parameters and, when a mob definition is configured, only events for that
 * mob; then it defers to TargetUserCondtion. Each subclass first filters by event type (tap, stall
 * recovery, balloon opening, or a tap on a given mob type) and then calls the base check, so both
 * filters must pass. Subclasses fill their fields from a deserialized dictionary. Most of them
 * pick a generic or a mob-specific description depending on whether a mob was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    public abstract class MobCondition : TargetUserCondtion
    {
        /// <summary>
        /// Optional: when it is absent, m_mob stays null, mob returns null, and events from any mob
        /// pass the mob filter.
        /// </summary>
        [OptionalAttribute, SerializableField("mobId")]
        protected Def<Models.Defs.MobDef>.Ref m_mob;
        public Models.Defs.MobDef mob { get { return m_mob == null ? null : m_mob.Value; } }

        #region Overrides of TargetedConditionModel
        public override SpriteRepresentation GetIcon()
        {
            return null;
        }

        /// <summary>
        /// The type test comes first, so a non-event parameter returns false before any mob
        /// comparison. A configured mob must match the event mob's def.
        /// </summary>
        public override bool CanProgress(object param)
        {
            var paramToUse = param as MobController.MobEvent;
            if (paramToUse == null)
            {
                return false;
            }

            if (mob != null)
            {
                var mobParam = (MobController.MobEvent)param;
                if (mob != mobParam.mob.def)
                {
                    return false;
                }
            }

            return base.CanProgress(param);
        }

        /// <summary>
        /// Always returns 0, because progress is not derived from the user's state.
        /// GetProgressDescription reads it from the mission instead.
        /// </summary>
        public override int GetCurrentValue(UserModel user)
        {
            return 0;
        }

        public override string GetProgressDescription(MissionModel mission)
        {
            var GAME_STRING = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_MOB_PROGRESS);

            // This is the remaining count. With a target of 5 and progress 3 it shows 2; with
            // progress 7 the result is -2 and is clamped to 0. Negative stored progress counts as
            // 0.
            var progress = GetTargetValue() - Math.Max(0, mission.GetProgress(this).value);
            progress = Math.Max(0, progress);

            return StringExtensions.AddPlural(string.Format(GAME_STRING, progress), progress, string.Empty);
        }

        #endregion
    }

    [SubClass(ConditionType.MOB_TAP), StaticSerializable]
    public class TapMobCondition : MobCondition 
        , IStaticSerializable 
    {

        #region Implementation of IStaticSerializable
        /// <summary>
        /// Every key is optional, and a missing key leaves its field unchanged.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            object value = null;

            if (dict.TryGetValue("mobId", out value))
            {
                m_mob = new Def<Models.Defs.MobDef>.Ref(new XorInt(Convert.ToInt32(value), ctx));
            }

            if (dict.TryGetValue("id", out value))
            {
                id = Convert.ToInt32(value);
            }

            if (dict.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }

            if (dict.TryGetValue("incrementable", out value))
            {
                incrementable = Convert.ToBoolean(value);
            }
        }
        #endregion

        #region Overrides of Condition

        /// <summary>
        /// Uses the specific-mob string when a mob is set. The target value is both formatted into
        /// the string and passed to AddPlural as the count.
        /// </summary>
        public override string GetDescription()
        {
            var GAME_STRING = mob == null ?
                GameString.GetString(Message.Common_msg.MISSION_TRIGGER_MOB_TAP) :
                GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SPECIFIC_MOB_TAP);
            var description = StringExtensions.AddPlural(string.Format(GAME_STRING, value), value, string.Empty);

            return description;
        }

        #endregion

        #region Overrides of MobCondition

        /// <summary>
        /// Non-tap events are rejected here before the shared mob check in the base class.
        /// </summary>
        public override bool CanProgress(object param)
        {
            var e = param as MobController.MobEvent;
            if (e == null || e.type != MobController.MobEvent.Type.TAP)
            {
                return false;
            }

            return base.CanProgress(param);
        }
        #endregion
    }

    [SubClass(ConditionType.MOB_RECOVER_STALL), StaticSerializable]
    public class RecoverStallMobCondition : MobCondition, IStaticSerializable
    {
        #region Implementation of IStaticSerializable

        /// <summary>
        /// Reads the same optional keys as the tap condition.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            object value = null;

            if (dict.TryGetValue("mobId", out value))
            {
                m_mob = new Def<Models.Defs.MobDef>.Ref(new XorInt(Convert.ToInt32(value), ctx));
            }

            if (dict.TryGetValue("id", out value))
            {
                id = Convert.ToInt32(value);
            }

            if (dict.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }

            if (dict.TryGetValue("incrementable", out value))
            {
                incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        /// <summary>
        /// Same generic/specific choice as the tap condition, using the stall-recovery strings.
        /// </summary>
        public override string GetDescription()
        {
            var GAME_STRING = mob == null ?
                GameString.GetString(Message.Common_msg.MISSION_TRIGGER_MOB_RECOVER_STALL) :
                GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SPECIFIC_MOB_RECOVER_STALL);
            var description = StringExtensions.AddPlural(string.Format(GAME_STRING, value), value, string.Empty);

            return description;
        }

        /// <summary>
        /// Only RECOVER_STALL events go on to the base check.
        /// </summary>
        public override bool CanProgress(object param)
        {
            var e = param as MobController.MobEvent;
            if (e == null || e.type != MobController.MobEvent.Type.RECOVER_STALL)
            {
                return false;
            }

            return base.CanProgress(param);
        }
    }

    [SubClass(ConditionType.MOB_BALLOON), StaticSerializable]
    public class MobBallonCondition : MobCondition, IStaticSerializable
    {

        #region Implementation of IStaticSerializable
        /// <summary>
        /// Reads the same optional keys as the other mob conditions.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            object value = null;

            if (dict.TryGetValue("mobId", out value))
            {
                m_mob = new Def<Models.Defs.MobDef>.Ref(new XorInt(Convert.ToInt32(value), ctx));
            }

            if (dict.TryGetValue("id", out value))
            {
                id = Convert.ToInt32(value);
            }

            if (dict.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }

            if (dict.TryGetValue("incrementable", out value))
            {
                incrementable = Convert.ToBoolean(value);
            }
        }
        #endregion

        /// <summary>
        /// Uses the generic balloon string unless a specific mob is set.
        /// </summary>
        public override string GetDescription()
        {
            var GAME_STRING = mob == null ?
                GameString.GetString(Message.Common_msg.MISSION_TRIGGER_MOB_BALLOON) :
                GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SPECIFIC_MOB_BALLOON);
            var description = StringExtensions.AddPlural(string.Format(GAME_STRING,value), value, string.Empty);

            return description;
        }

        #region Overrides of MobCondition

        public override bool CanProgress(object param)
        {
            var e = param as MobController.MobEvent;
            // Balloons opened on mobs tied to a mission never count.
            if (e == null || e.type != MobController.MobEvent.Type.OPEN_BALLOON || e.mob.mission != null)
            {
                return false;
            }

            return base.CanProgress(param);
        }
        #endregion
    }

    [StaticSerializable, SubClass(ConditionType.MOB_TYPE_TAP)]
    public class MobTypeTapCondition : MobCondition, IStaticSerializable
    {

        #region Implementation of IStaticSerializable
        /// <summary>
        /// mobType and mobTypeName are read with the indexer, so each must be present or a
        /// KeyNotFoundException is thrown. The remaining keys are optional.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;

            object value = null;

            value = dict["mobType"];
            mobType = (Defs.MobType)ObjSerializer.DeserializeEnum(ctx, typeof(Defs.MobType), value);
            value = dict["mobTypeName"];
            mobName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);

            if (dict.TryGetValue("mobId", out value))
            {
                m_mob = new Def<Models.Defs.MobDef>.Ref(new XorInt(Convert.ToInt32(value), ctx));
            }

            if (dict.TryGetValue("id", out value))
            {
                id = Convert.ToInt32(value);
            }

            if (dict.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }

            if (dict.TryGetValue("incrementable", out value))
            {
                incrementable = Convert.ToBoolean(value);
            }
        }
        #endregion

        /// <summary>
        /// Events count only when the tapped mob's definition has this type.
        /// </summary>
        [SerializableField("mobType")]
        protected Defs.MobType mobType;
        /// <summary>
        /// Display name inserted into the description. It is cast to string when formatted.
        /// </summary>
        [SerializableField("mobTypeName")]
        protected TranslateModel mobName;

        #region Overrides of Condition

        /// <summary>
        /// Formats the mob type name and the target value with no plural handling, and ignores any
        /// configured specific mob.
        /// </summary>
        public override string GetDescription()
        {
            var GAME_STRING = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_MOB_TYPE_TAP);
            var description = string.Format(GAME_STRING, (string)mobName, value);

            return description;
        }
        #endregion

        #region Overrides of MobCondition

        /// <summary>
        /// A tap must hit a mob of mobType. If mobId was also given, the base check further
        /// requires that exact mob.
        /// </summary>
        public override bool CanProgress(object param)
        {
            var e = param as MobController.MobEvent;
            if (e == null || e.type != MobController.MobEvent.Type.TAP || e.mob.def.type != mobType)
            {
                return false;
            }

            return base.CanProgress(param);
        }
        #endregion
    }
}
