/*
 * Tells a visiting user's view that a mob was tapped and what it rewarded. ExecuteImpl does
 * nothing for a manageable user or the session's own user. Otherwise it finds that user among the
 * session's visitors and branches on the mob definition's type. Animals and fish play an animal
 * tap with the first item reward, and garbage plays a garbage tap with the definition. The
 * extension builds the action from a definition and reward list and runs it.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    /// <summary>
    /// 怪獣討伐通知アクション
    /// </summary>
    [PresidentAction(ActionType.Social_mobRewardNotify)]
    [FriendSocialActionAttibute(false)]
    public class SocialMobRewardNotifyAction : PresidentAction
    {
        [SerializableField("mobId")]
        protected Def<President.Models.Defs.MobDef>.Ref m_def;

        [SerializableField("rewards")] private List<Reward> m_rewards;

        public SocialMobRewardNotifyAction()
        {
        }

        public SocialMobRewardNotifyAction(President.Models.Defs.MobDef def, List<Reward> rewards)
        {
            m_def = def.Reference;
            m_rewards = rewards;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // 自分が管理ユーザ、自分自身の神社であれば何もしない
            if (IsManageable(user) || currentSession.self.IsSameUser(user)) return true;
            // A user who is not among the visitors leaves the action with no effect, and it still
            // returns true.
            var visitor = currentSession.visitors.Where(x => x.model.id == user.id).FirstOrDefault();
            if (visitor != null)
            {
                if (m_def.Value.type == President.Models.Defs.MobType.ANIMAL ||
                    m_def.Value.type == President.Models.Defs.MobType.FISH)
                {
                    // Only the first ItemReward is used, and a list with no item rewards skips the
                    // tap.
                    ItemReward rew = m_rewards.OfType<ItemReward>().FirstOrDefault();
                    if (rew != null)
                    {
                        visitor.VisitorTapAnimal(rew.item);
                    }   
                }
                else if (m_def.Value.type == President.Models.Defs.MobType.GARBAGE)
                {
                    visitor.VisitorTapGarbage(m_def.Value);
                }
            }
            return true;
        }
    }

    public static class SocialMobRewardNotifyActionExtensions
    {
        public static SocialMobRewardNotifyAction SocialMobTapNotify(this UserModel user, President.Models.Defs.MobDef def, List<Reward> rewards)
        {
            var act = new SocialMobRewardNotifyAction(def, rewards);
            return user.Execute(act);
        }
    }
}
