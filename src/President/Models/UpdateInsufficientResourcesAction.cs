/*
 * Carries a serialized InsufficientResources value as a byte buffer. Executing it changes no local
 * state and always returns true.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
    /// <summary>不足しているリソースを通知するアクション</summary>
    [PresidentAction(ActionType.Area_updateInsufficientResources), MultiPlayAction(false), DontBuffer]
    public class UpdateInsufficientResourcesAction : PresidentAction
    {
        [SerializableField("insufficientResources")]
        protected byte[] m_buffer;

        public UpdateInsufficientResourcesAction() { }
        public UpdateInsufficientResourcesAction(InsufficientResources insufficients)
        {
            // The value is serialized once, when the action is constructed.
            m_buffer = Serializer.Serialize(insufficients);
        }

        public override bool ExecuteImpl(UserModel context)
        {
            return true;
        }
    }
}
