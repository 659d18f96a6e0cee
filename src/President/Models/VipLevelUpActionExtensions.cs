/*
 * Checks whether the user's vipPoint reaches the next VIP level's minPoint and, if it does, runs a
 * VipLevelUpAction for that level through UserActionExecutions.Execute.
 */
using President.Models.Defs;

namespace President.Models
{
    static class VipLevelUpActionExtensions
    {
        static Logger logger = new Logger("president.models.vip_level_up_action_extensions");
        /// <summary>
        /// レベルアップ可能かどうかの判定と、更新後のレベルの返却。
        /// </summary>
        public static VipLevelDef CanVipLevelUp(this UserModel user)
        {
            VipLevelDef nextVipLevel = user.vipLevel.GetNextLevel();
            // Only the single next level is tested, and an equal amount is enough: 500 points
            // against a minPoint of 500 qualifies. A null next level gives null.
            if (nextVipLevel != null 
                && user.vipPoint >= nextVipLevel.minPoint)
                return nextVipLevel;
            return null;
        }

        /// <summary>
        /// レベルアップが可能かどうか探測し、可能な場合は、レベル更新処理のAPIを得る。
        /// 不可能な場合はnullを返す。
        /// </summary>
        public static VipLevelUpAction TryVipLevelUp(this UserModel user)
        {
            VipLevelDef nextVipLevel = CanVipLevelUp(user);
            if (nextVipLevel != null)
            {
                return UserActionExecutions.Execute(user, new VipLevelUpAction(nextVipLevel));
            }
            return null;
        }
    }
}
