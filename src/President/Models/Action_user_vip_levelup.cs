/*
 * Raises the user's VIP level by one step. PrepareImpl locks the user, and ExecuteImpl sets the
 * level, marks the user dirty, emits VIP_LEVEL_UP and unlocks. CanVipLevelUp compares VIP points
 * with the next level's minPoint, and TryVipLevelUp executes only when that check passes.
 */
using Core;
using President.Models;
using President.Models.Defs;
using System.Linq;

namespace President.Models
{
    [PresidentAction(ActionType.User_vipLevelup)]
    public class VipLevelUpAction : PresidentAction
    {
        [SerializableField("vipLevelId")]
        private Def<VipLevelDef>.Ref m_vipLevel;
        
        // for Server (from json)
        public VipLevelUpAction()
        {
        }

        public VipLevelUpAction(VipLevelDef level)
        {
            m_vipLevel = level.Reference;
        }

        public override bool PrepareImpl(UserModel user)
        {
            Lock(user);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            user.vipLevel = m_vipLevel.Value;
            user.SetDirty();

            user.Emit(UserModel.EventType.VIP_LEVEL_UP, user.vipLevel);

            //モデルの作り直し
            Unlock(user);
            return true;
        }
    }
}

namespace Core
{
    internal static class VipLevelUpExtensions
    {
        static Logger logger = new Logger("president.models.vip_level_up_action_extensions");
        
        /// <summary>
        /// Checks one step ahead only. For example, 90 points against a minPoint of 100 returns
        /// null.
        /// </summary>
        public static VipLevelDef CanVipLevelUp(this UserModel user)
        {
            var newLevel = user.vipLevel.GetNextLevel();
            if (newLevel != null && user.vipPoint >= newLevel.minPoint)
            {
                return newLevel;
            }
            return null;
        }

        /// <summary>
        /// Returns null without executing anything when no VIP level-up is due.
        /// </summary>
        public static VipLevelUpAction TryVipLevelUp(this UserModel user)
        {
            VipLevelDef next = user.CanVipLevelUp();
            if (next != null)
            {
                return user.Execute(new VipLevelUpAction(next));
            }
            return null;
        }
    }
}
