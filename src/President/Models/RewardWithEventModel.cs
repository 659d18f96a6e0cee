/*
 * Pairs a reward list with trigger events. The events are polymorphic: the serializer picks a
 * TargetData subclass from the string "type" field according to EventTriggerType. Callers run
 * Invoke on each entry with a user. Every subclass except the NONE one emits the matching
 * UserModel event and passes itself as the payload, so listeners read targetId, eventId, fileName
 * or rewards from it; the NONE subclass does nothing. The capture-first target defaults to id 1,
 * the other capture targets to 0, and each event id defaults to 1 when absent.
 */
using System.Collections.Generic;

namespace President.Models
{
    public class RewardWithEventModel
    {
        public List<Reward> rewards { get { return m_rewards; } }
        public List<TargetData> events { get { return m_events; } }

        [SerializableField("reward")]
        protected List<Reward> m_rewards;
        [SerializableField("events")]
        protected List<TargetData> m_events;
    }

    /// <summary>
    /// The string in "type" selects which SubClass-tagged type below is created for each entry.
    /// </summary>
    [SuperClass(typeof(EventTriggerType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class TargetData
    {
        public abstract void Invoke(UserModel user);
    }

    [SubClass(EventTriggerType.NONE)]
    public class NoneTargetData : TargetData
    {
        /// <summary>
        /// Accepts the NONE type without emitting anything, so such entries are skipped silently.
        /// </summary>
        public override void Invoke(UserModel user) { }
    }

    [SubClass(EventTriggerType.CAPTURE_FIRST)]
    public class CaptureFirstTargetData : TargetData
    {
        public int targetId { get { return m_targetId; } }
        public int eventId { get { return m_eventId; } }

        /// <summary>
        /// Emits on the given user with this object as the argument, so handlers can cast it back
        /// to read targetId and eventId.
        /// </summary>
        public override void Invoke(UserModel user)
        {
            user.Emit(UserModel.EventType.CAPTURE_FIRST, this);
        }
        /// <summary>
        /// Starts at 1 here, while the other capture targets start at 0.
        /// </summary>
        [SerializableField("targetId")]
        protected int m_targetId = 1;
        [TemporaryOptional, SerializableField("captureEventId")]
        protected int m_eventId = 1;
    }

    [SubClass(EventTriggerType.CAPTURE_AMOUNT)]
    public class CaptureAmountTargetData : TargetData
    {
        public int targetId { get { return m_targetId; } }
        public int eventId { get { return m_eventId; } }

        /// <summary>
        /// Same pattern as the capture-first target, but with the CAPTURE_AMOUNT event type.
        /// </summary>
        public override void Invoke(UserModel user)
        {
            user.Emit(UserModel.EventType.CAPTURE_AMOUNT, this);
        }
        [SerializableField("targetId")]
        protected int m_targetId = 0;
        [TemporaryOptional, SerializableField("captureEventId")]
        protected int m_eventId = 1;
    }

    [SubClass(EventTriggerType.CAPTURE_EVOLUTION)]
    public class CaptureEvolutionTargetData : TargetData
    {
        public int targetId { get { return m_targetId; } }
        public int eventId { get { return m_eventId; } }
        public override void Invoke(UserModel user)
        {
            user.Emit(UserModel.EventType.CAPTURE_EVOLUTION, this);
        }
        [SerializableField("targetId")]
        protected int m_targetId = 0;
        [SerializableField("captureEventId"), TemporaryOptional]
        protected int m_eventId = 1;
    }

    [SubClass(EventTriggerType.CAPTURE_GENRE_COMPLETE)]
    public class CaptureGenreCompleteTargetData : TargetData
    {
        public string fileName { get { return m_fileName; } }
        public List<Reward> rewards { get { return m_rewards; } }

        /// <summary>
        /// Passes this object to handlers, which then read fileName and rewards from it.
        /// </summary>
        public override void Invoke(UserModel user)
        {
            user.Emit(UserModel.EventType.CAPTURE_GENRE_COMPLETE, this);
        }
        [SerializableField("fileName")]
        protected string m_fileName;
        [SerializableField("reward")]
        protected List<Reward> m_rewards;
    }

    [SubClass(EventTriggerType.CAPTURE_ALL_COMPLETE)]
    public class CaptureAllCompleteTargetData : TargetData
    {
        public string fileName { get { return m_fileName; } }
        public List<Reward> rewards { get { return m_rewards; } }

        /// <summary>
        /// Same as the genre-complete target, but with the CAPTURE_ALL_COMPLETE event type.
        /// </summary>
        public override void Invoke(UserModel user)
        {
            user.Emit(UserModel.EventType.CAPTURE_ALL_COMPLETE, this);
        }
        [SerializableField("fileName")]
        protected string m_fileName;
        [SerializableField("reward")]
        protected List<Reward> m_rewards;
    }
}
