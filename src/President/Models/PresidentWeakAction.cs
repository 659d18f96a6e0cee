/*
 * Base types for weak actions, which are serialized with an action-type string field and run
 * through Execute, which calls the subclass's ExecuteImpl. UserRelatedWeakAction adds a serialized
 * user reference that is resolved against the current session on each access. It skips actions
 * that came from the network when their user is the session's own user. NoneWeakAction does
 * nothing when executed.
 */
using System;

using UnityEngine;

namespace President.Models
{
    [SuperClass(typeof(WeakActionType), "action", SuperClassAttribute.Type.STRING)]
    public abstract class PresidentWeakAction
    {
        protected static Logger logger = new Logger("waction");

        protected abstract void ExecuteImpl();

        protected PresidentWeakAction()
        {
        }

        public virtual void Execute(bool fromNetwork)
        {
            ExecuteImpl();
        }

        public override string ToString()
        {
            // Gives the action's JSON serialization, including its serialized fields.
            return Serializer.jsonSerializer.Serialize(this);
        }
    }

    //--------------------------------------
    public abstract class UserRelatedWeakAction : PresidentWeakAction
    {
        [SerializableField("userId")]
        protected Users.Ref m_user;

        public UserRelatedWeakAction()
        {
        }

        public UserRelatedWeakAction(UserModel user)
        {
            m_user = new Users.Ref(user);
        }

        public UserModel user
        {
            get
            {
                return Session.current.RetrieveUser(m_user.id);
            }
        }

        public override void Execute(bool fromNetwork)
        {
            // Only network-delivered actions are filtered. A local call with fromNetwork false
            // runs even for the session's own user.
            if (fromNetwork && m_user.IsSameUser(Session.current.user))
                return;

            base.Execute(fromNetwork);
        }
    }
    //------------------------------
    [SubClass(WeakActionType.NONE)]
    public class NoneWeakAction : PresidentWeakAction
    {
        public NoneWeakAction() {
        }
        //---------------------------------------
        protected override void ExecuteImpl()
        {
        }
    }
}
