/*
 * Receives a mob message's rewards. The constructor copies the message id and its reward list.
 * PrepareImpl grants one development point, and ExecuteImpl hands the rewards to the user and
 * marks the session's user dirty. The extension builds it and runs it on a UserModel.
 */
using System.Collections.Generic;

namespace President.Models
{
    /// <summary>
    /// お知らせから報酬を受け取る時用アクション
    /// </summary>
    [PresidentAction(ActionType.MobMessage_reward)]
    public class CollectMobAction : PresidentAction
    {
        [SerializableField("mobMessageId")]
        protected int id;

        /// <summary>
        /// This field has no SerializableField attribute, so only the message id is serialized with
        /// the action. The rewards live on this instance alone.
        /// </summary>
        List<Reward> rewards;

        public CollectMobAction()
        {
        }

        public CollectMobAction(MobMessageModel model)
        {
            id = model.id;

            // rewards変えされた時用のエラー対策
            this.rewards = model.rewards;
        }

        public override bool PrepareImpl(UserModel user)
        {
            GainDevelopmentPoint(user, 1);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            user.GetRewards(rewards);
            self.SetDirty();

            return true;
        }
    }

    public static class CollectMobActionExtensions
    {
        public static CollectMobAction CollectMob(this UserModel user, MobMessageModel model)
        {
            var act = new CollectMobAction(model);
            return user.Execute(act);
        }
    }
}
