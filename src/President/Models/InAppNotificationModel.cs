/*
 * Models in-app notifications, each deserialized into the subclass chosen by the string "type"
 * field and registered under an InAppNotificationType value. The base class holds the shared
 * serialized data and the default behaviour: touchable, no return, and a face icon whenever a
 * passport is present. Subclasses override only what differs.
 */
using Core;
using System;

namespace President.Models
{
    using T = InAppNotificationType;

    [SuperClass(typeof(T), "type", SuperClassAttribute.Type.STRING)]
    public abstract class InAppNotificationModel : IInAppNotification
    {
        [Optional, SerializableField("userId")]
        public int          userId;

        [Optional, SerializableField("acv")]
        public int          acv;

		[SerializableField("region"), Optional]
		public string		region;

        [Optional, SerializableField("name")]
        public TranslateModel name = TranslateModel.Empty();

        [SerializableField("message")]
        protected TranslateModel    m_message;

        [Optional, SerializableField("passport")]
        protected PassportModel     m_passport = new PassportModel();
        
        /// <summary>
        /// Stays DateTime.MinValue when the payload has no "at" field.
        /// </summary>
        [Optional, SerializableField("at")]
        public DateTime             at = DateTime.MinValue;

        // 通知を表示した時刻
        public DateTime             notifiedAt      { get; set; }

        protected InAppNotificationModel() {}

        public virtual string       GetMessage() { return m_message; }
        public PassportModel        GetPassport() { return m_passport; }
        /// <summary>
        /// m_passport starts as a new PassportModel, so this is true unless the field is set to
        /// null.
        /// </summary>
        public virtual bool         HasFaceIcon() { return m_passport != null; }
        public virtual bool         IsTouchable(Session session) { return true; }
        
        public virtual bool         ShouldReturn() { return false; }
    }

    [SubClass(T.NONE)]
    public class NoneInAppNotificationModel : InAppNotificationModel
    {
        public NoneInAppNotificationModel() {}

        /// <summary>
        /// NONE notifications can never be tapped.
        /// </summary>
        public override bool IsTouchable(Session session) { return false; }
    }

    [SubClass(T.LOGIN)]
    public class LoginInAppNotificationModel : InAppNotificationModel
    {
        public LoginInAppNotificationModel() {}
    }

    [SubClass(T.VISIT)]
    public class VisitInAppNotificationModel : InAppNotificationModel
    {
        public VisitInAppNotificationModel() {}

        /// <summary>
        /// Tappable except when Session.current is the player's own city in single play.
        /// </summary>
        public override bool      IsTouchable(Session session)   { return !Session.current.isMyCityAndSinglePlay; }
        /// <summary>
        /// Among the types shown, only visit notifications ask to return.
        /// </summary>
        public override bool      ShouldReturn()  { return true; }
    }
    [SubClass(T.HAPPENING)]
    public class HappeningInAppNotificationModel : InAppNotificationModel
    {
        public HappeningInAppNotificationModel() {}
    }
}
