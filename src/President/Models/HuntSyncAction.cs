/*
 * An action that carries a hunt id, its owner and a HuntingModel field. On execution it replaces
 * the session's hunt with that field through SetHunt.
 */
using System;

namespace President.Models
{
    // HuntingModelを完全に同期させる際に使用する
    [PresidentAction(ActionType.Hunt_sync)]
    [FriendSocialActionAttibute(false)]
    [Version(3)]
    [NotNeedSenderObject]
    public class HuntSyncAction : PresidentAction
    {
        [SerializableField("userHuntId")]
        XorInt m_id;

        [SerializableField("toUserId")]
        Users.Ref m_owner;

        [SerializableField("hunt")]
        [DontSerialize]
        [Networking.OverwriteField]
        HuntingModel m_hunt;

        public HuntSyncAction()
        {

        }

        /// <summary>
        /// The constructor does not set m_hunt, so execution passes SetHunt whatever value that
        /// field holds, or null if nothing has filled it.
        /// </summary>
        public HuntSyncAction(HuntingModel hunt, UserModel owner)
        {
            m_id = hunt.id;
            m_owner = owner;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            // 送られてきた新しいHuntingModelを適用する
            currentSession.SetHunt(m_hunt);
            return true;
        }
    }
}
