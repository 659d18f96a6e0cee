/*
 * Backs the detail window for one picture-book item, showing its goals, progress toward the next
 * reward and medal state. The window is created empty and filled by SetModel, which stores the
 * model and marks the view model dirty. Properties read m_model directly, so none can be read
 * before SetModel has been called. The next-goal and cleared flags split on received versus
 * released reward counts, with three as the final tier.
 */
namespace President.ViewModels
{
    using UnityEngine;
    using President.Models;
    using President.Models.Defs;

    public class PictureBookItemWindowViewModel : BasicViewModel
    {
        private PictureBookItemModel m_model;

        public event CommandWithArg OnAccept;
        public event CommandWithArg OnModelTapped;

        public PictureBookItemWindowViewModel()
        {
        }

        /// <summary>
        /// Can be called again to reuse the window for another item; SetDirty makes bound views
        /// refresh.
        /// </summary>
        public void SetModel(PictureBookItemModel model)
        {
            m_model = model;
            SetDirty();
        }

        public SpriteRepresentation icon { get { return SpriteRepresentation.Item( m_model.imageName ); } }
        public SpriteRepresentation background { get { return SpriteRepresentation.Common( m_model.backgroundName ); } }
        public int id { get { return m_model.id; } }
        public int number { get { return m_model.number; } }
        public string name { get { return m_model.name; } }
        public string description { get { return m_model.description; } }
        public string extraNote { get { return m_model.extraNote; } }
        public string bronzeGoalDescription { get { return m_model.bronzeGoalText; } }
        public string silverGoalDescription { get { return m_model.silverGoalText; } }
        public string goldGoalDescription { get { return m_model.goldGoalText; } }
        public int amount { get { return m_model.amount; } }
        public int nextGoalValue { get { return m_model.nextGoalValue; } }
        public Reward nextReward { get { return m_model.nextReward; } }
        public SpriteRepresentation nextRewardIcon { get { return m_model.nextReward.GetIcon(); } }
        public int nextRewardValue { get { return m_model.nextRewardValue; } }
        /// <summary>
        /// Formats the held amount over the next goal, for example "3/10".
        /// </summary>
        public string rewardProgress { get { return string.Format("{0}/{1}", m_model.amount, m_model.nextGoalValue); } }
        public int rewardCount { get { return m_model.releasedRewardCount; } }
        public bool hasUnopenedReward { get { return m_model.hasUnopenedReward; } }
        /// <summary>
        /// A next goal shows only when no released reward waits to be opened and fewer than three
        /// have been received.
        /// </summary>
        public bool hasNextGoal { get { return ( !hasUnopenedReward && m_model.receivedRewardCount < 3 ); } }
        /// <summary>
        /// Cleared once three rewards have been received and none is left unopened. When a reward
        /// is still unopened, this flag and hasNextGoal are both false.
        /// </summary>
        public bool isChallengeCleared { get { return ( !hasUnopenedReward && m_model.receivedRewardCount >= 3 ); } }
        public bool hasBronzeMedal { get { return m_model.releasedRewardCount >= 1; } }
        public bool hasSilverMedal { get { return m_model.releasedRewardCount >= 2; } }
        public bool hasGoldMedal { get { return m_model.releasedRewardCount >= 3; } }
        /// <summary>
        /// The next tier is picked from received rewards: 0 gives bronze, 1 silver, 2 gold. At 3 or
        /// more all three are false.
        /// </summary>
        public bool isNextBronze { get { return m_model.receivedRewardCount == 0; } }
        public bool isNextSilver { get { return m_model.receivedRewardCount == 1; } }
        public bool isNextGold { get { return m_model.receivedRewardCount == 2; } }
        /// <summary>
        /// Unlike the grid cell, this needs a held amount and ignores released rewards.
        /// </summary>
        public bool isNew { get { return m_model.amount > 0 && m_model.receivedRewardCount == 0; } }
        public PictureBookItemModel item { get { return m_model; } }
        public string character { get { return m_model.modelName; } }
        public string animation { get { return "idle"; } }
        public Vector3 scale { get { return new Vector3(m_model.modelScale, m_model.modelScale, m_model.modelScale); } }
        /// <summary>
        /// The offsets are used unchanged here, and the model plays "idle" instead of the grid's
        /// "walk".
        /// </summary>
        public Vector3 position { get { return new Vector3(m_model.modelOffsetX, m_model.modelOffsetY, 0); } }
        public MobDef mobDef { get { return m_model.mobDef; } }
        public bool hasMob { get { return m_model.mobDef != null; } }
    }
}
