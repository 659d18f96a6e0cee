/*
 * Bundles what an event panel needs when it fires: the panel, a user, a target building and
 * affected buildings. Subclasses add a coin difference or the new owner of a building. Every value
 * is set once in a constructor and exposed through properties with private setters. GetReelStrings
 * hands this param back to its own panel, so the panel can read these fields to build its reel
 * labels.
 */
using System.Collections.Generic;

namespace President.Models
{
    /// <summary>
    /// イベントパネルを発動する時に渡すパラメータ
    /// </summary>
    public class EventPanelEventParam
    {
        public EventPanelEventParam(EventPanel eventPanel,
                                    UserModel user = null,
                                    BuildingModel targetBuilding = null,
                                    BuildingModel[] effectBuildings = null)
        {
            this.eventPanel     = eventPanel;
            this.user           = user;
            this.building       = targetBuilding;
            this.effectBuildings = effectBuildings;
        }

        /// <summary>
        /// イベントパネル
        /// </summary>
        public EventPanel eventPanel { get; private set; }

        /// <summary>
        /// 対象のユーザ
        /// </summary>
        public UserModel user { get; private set; }

        /// <summary>
        /// 対象の建物
        /// </summary>
        public BuildingModel building { get; private set; }

        /// <summary>
        /// 影響を与える建物
        /// </summary>
        public BuildingModel[] effectBuildings { get; private set; }

        public IEnumerable<string> GetReelStrings()
        {
            // The panel receives this object, so subclasses of the panel can cast it to read
            // coinDiff or toUser.
            return this.eventPanel.GetDummyReelStrings(this);
        }
    }

    /// <summary>
    /// イベントパネル発動時に渡す追加引数
    /// コイン用
    /// </summary>
    public class CoinEventPanelEventParam : EventPanelEventParam
    {
        /// <summary>
        /// Only the panel and user reach the base, so building and effectBuildings stay null for
        /// coin events.
        /// </summary>
        public CoinEventPanelEventParam(EventPanel eventPanel, UserModel user, int coinDiff)
            : base(eventPanel, user)
        {
            this.coinDiff = coinDiff;
        }

        /// <summary>
        /// コインの差分
        /// </summary>
        public int coinDiff { get; private set; }
    }

    /// <summary>
    /// イベントパネル発動時に渡す追加引数
    /// 建物の持ち主のアカウント変更用
    /// </summary>
    public class ChangeOwnerEventPanelEventParam : EventPanelEventParam
    {
        /// <summary>
        /// fromUser fills the base user slot, so user is the previous owner here and toUser is the
        /// new one.
        /// </summary>
        public ChangeOwnerEventPanelEventParam(EventPanel eventPanel, UserModel fromUser, UserModel toUser, BuildingModel targetBuilding)
            : base(eventPanel, fromUser, targetBuilding)
        {
            this.toUser = toUser;
        }

        /// <summary>
        /// 変更後のユーザ
        /// </summary>
        public UserModel toUser { get; private set; }
    }
}
