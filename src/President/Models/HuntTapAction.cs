/*
 * Tapping a hunt target builds an action with the hunt id, the owner, the tap number and the
 * building the target moves to next. Execution finds the session hunt with a matching id, stores
 * the reward list on it and lets the session apply the tap. Then, for a manageable user or in the
 * player's own city, it plays an effect for this tap's reward at the hunt's building and applies
 * that reward. HuntTap in Core picks the next building and the tap number from the hunt's current
 * count.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
    // 探し物をタップしたとき
    [PresidentAction(ActionType.Hunt_tap)]
    [FriendSocialActionAttibute(false)]
    [NotNeedSenderObject]
    [Version(3)]
    public class HuntTapAction : PresidentAction
    {
        [SerializableField("userHuntId")]
        XorInt m_id;

        [SerializableField("toUserId")]
        Users.Ref m_owner;

        [SerializableField ("hash")]
        [Networking.OverwriteField]
        [Optional]
        CollectionManager<BuildingModel>.Ref m_building;

        [SerializableField("count")]
        [Networking.OverwriteField]
        XorInt m_count;

        [SerializableField("rewards")]
        [Networking.OverwriteField]
        [DontSerialize
        , Optional]
        List<Reward> m_rewards;

        /// <summary>
        /// m_myTapCount has no SerializableField and is set only by the four-argument constructor.
        /// An instance made with the parameterless constructor keeps -1 here, so execution falls
        /// back to m_count.
        /// </summary>
        int m_myTapCount = -1;

        public HuntTapAction()
        {

        }

        public HuntTapAction(HuntingModel hunt, UserModel user, BuildingModel building, int count)
        {
            m_id = hunt.id;
            m_owner = user;
            // A null building becomes an empty-string reference, so this constructor always sets
            // m_building.
            if (building != null)
            {
                m_building = Core.ModelReferences.Reference<BuildingModel>(building);
            }
            else
            {
                m_building = new CollectionManager<BuildingModel>.Ref(string.Empty);
            }
            m_count = count;
            // Both counts start equal; m_myTapCount keeps the locally chosen tap number and takes
            // precedence in ExecuteImpl.
            m_myTapCount = count;
        }

        /// <summary>
        /// Returns the session's hunt only when its id matches this action's hunt id. A tap for a
        /// different hunt gets null and skips the reward handling in ExecuteImpl.
        /// </summary>
        public HuntingModel GetHuntingModel()
        {
            if (currentSession.hunt != null
                && currentSession.hunt.id == m_id)
            {
                return currentSession.hunt;
            }

            return null;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            // Example: a local action built for tap 3 uses 3; an instance whose m_myTapCount is -1
            // uses m_count instead.
            var tapCount = m_myTapCount >= 0 ? m_myTapCount : (int)m_count;
            var originalBuilding = m_building.GetValue(currentSession.buildings);
            var hunting = GetHuntingModel();
            BuildingModel effecteddBuilding = null;
            if (hunting != null)
            {
                // Rewards are stored on the hunt and its building is read before TapHunt runs, so
                // the effects below use the building captured before the session processes the
                // tap.
                hunting.SetCompleteRewards(m_rewards);
                effecteddBuilding = hunting.building;
            }
            // TapHunt is called even when hunting is null, with both the chosen tap count and
            // m_count.
            currentSession.TapHunt(hunting, tapCount, context, originalBuilding, m_count);
            if (hunting != null)
            {
                if (IsManageable(context) || currentSession.isMyCity)
                {
                    // In the player's own city the reward goes to the session user; otherwise it
                    // goes to the executing user.
                    var user = currentSession.isMyCity ? currentSession.user : context;
                    // Rewards are indexed from zero while tap numbers start at one: tap 1 reads
                    // rewards[0], and tap 3 reads rewards[2].
                    Reward currentReward = hunting.rewards[tapCount - 1];
                    // Effects play only when the hunt has a building; the reward is applied either
                    // way.
                    if (effecteddBuilding != null)
                    {
						var grid = Grid.GridFacade.Instance.Retrieve(effecteddBuilding);
                        currentReward.RequestStar(grid.transform, new UnityEngine.Vector3());

                        // At most one of these shots fires, chosen by reward type; other reward
                        // types get only the star.
                        if (currentReward is BattlePointReward)
                        {
                            CollectCoinEffect.Current.ShotBattlePoint(grid.transform.position, currentReward.GetAmount(user), true);
                        }
                        else if (currentReward is CoinReward)
                        {
                            CollectCoinEffect.Current.ShotCoin(grid.transform.position, currentReward.GetAmount(user), true);
                        }
                        else if (currentReward is ItemReward)
                        {
                            var reward = (ItemReward)currentReward;
                            var item = new ItemModel(reward.item.Reference, reward.GetAmount(user));
                            CollectCoinEffect.Current.ShotItem(grid.transform.position, item);
                        }
                        else if (currentReward is DevelopmentPointReward)
                        {
                            CollectCoinEffect.Current.ShotDevelopPoint(grid.transform.position, currentReward.GetAmount(user));
                        }

                        // The catch bonus plays once m_count reaches maxCount. For example, with
                        // maxCount 5 it plays on the fifth tap, drawn 40 units above the building.
                        if (m_count >= hunting.maxCount)
                        {
                            CollectCoinEffect.Current.ShotCatchBonus(grid.transform.position + new UnityEngine.Vector3(0f, 40f, 0f));
                        }
                    }
                    // Applied after any effects, whenever the user check above passes, with or
                    // without a building.
                    currentReward.Apply(user);
                }
            }
            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class HuntTapExtensions
    {
        public static HuntTapAction HuntTap(this IHasUserExecutor user, BuildingModel building, HuntingModel hunt, UserModel owner)
        {
            BuildingModel next = null;
            // The tap number is currentCount + 1, and a next building is looked up only when that
            // tap is not the last. With maxCount 5 and currentCount 3, tap 4 < 5, so
            // GetMovableBuilding runs. At currentCount 4, tap 5 gets null and the action carries
            // an empty reference.
            if (hunt.currentCount + 1 < hunt.maxCount)
            {
                next = hunt.GetMovableBuilding(building);
            }

            return UserActionExecutions.Execute<HuntTapAction>(user, new HuntTapAction(hunt, owner, next, hunt.currentCount + 1));
        }
    }
}
