/*
 * Backs the rank-up dialog that promotes a building to the target definition named by its
 * promotion context. The constructor reads the promotion definition once and builds one
 * RankUpTabViewModel per required item. Lock checks, cost and item progress are then properties,
 * computed from the live user and building each time they are read. The three forbidden checks
 * feed both activeRankupButton and unlockCondition, and unlockCondition reports the first failing
 * reason in the order level, buyable limit, promotion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models;
using President.Models.Defs;
using Message;

namespace President.ViewModels
{
    public class RankUpViewModel : ViewModel
    {
        public Command OnClose = () => { };

        BuildingModel m_beforeBuilding;
        Models.Defs.BuildingDef m_afterBuildingDef;
        Models.Defs.BuildingPromotionDef m_upgradeDef;
        UserModel m_user;
        #region 外部呼び出し
        public Action<Models.Defs.BuildingDef, BuildingModel> OnClickBuildingInfo;
        #endregion

        public Command OnClickUpgrade;

        public RankUpViewModel(BuildingModel build, UserModel user)
        {
            m_beforeBuilding = build;
            // The promotion and its target are captured here, so a later change to the building's
            // promotion context shows up only through forbiddenPromotion, which rereads
            // executable.
            m_upgradeDef = build.promotionContext.promotion;
            m_afterBuildingDef = m_upgradeDef.target;
            m_user = user;

            // activeRankupButton is evaluated once per item here and stored as each row's unlocked
            // flag.
            needItemLists = m_upgradeDef.items
                                        .Select(x => new RankUpTabViewModel(x,m_beforeBuilding,m_user,activeRankupButton))
                                        .ToList();
        }

        public bool forbidden { get { return forbiddenByLevel || forbiddenByBuyableLimit || forbiddenPromotion; } }

        public bool forbiddenByLevel
        {
            get
            {
                int needLevel = m_upgradeDef.level.value;
                return needLevel > m_user.level.value;
            }
        }

        public bool forbiddenByBuyableLimit
        {
            get
            {
                // Blocks only when no more of the target can be bought and the promotion changes
                // building group; a promotion within the same group is allowed even when the limit
                // is zero.
                return m_user.GetBuyableNum(m_afterBuildingDef, Session.current) <= 0
                             && BuildingGroupExtensions.GetGroup(m_beforeBuilding) != BuildingGroupExtensions.GetGroup(m_afterBuildingDef);
            }
        }

        public bool forbiddenPromotion
        {
            get
            {
                return !m_beforeBuilding.promotionContext.executable;
            }
        }

        public bool isSingle { get { return m_upgradeDef.combines.Count == 1; } }
        /// <summary>
        /// With more than one combined building, the before building's shape picks the layout:
        /// unequal x and y gives the left variant, equal gives the right; both are false when only
        /// one building combines.
        /// </summary>
        public bool isDoubleLeft { get { return (!isSingle) &&  !m_beforeBuilding.shape.x.Equals(m_beforeBuilding.shape.y); } }
        public bool isDoubleRight { get { return (!isSingle) && m_beforeBuilding.shape.x.Equals(m_beforeBuilding.shape.y); } }
        /// <summary>
        /// Float sums of the same totals that currentItemCount and totalItemCount return as int.
        /// </summary>
        public float itemProgress { get { return needItemLists.Select(x => x.currentCount).Sum(); } }
        public float maxItemProgress { get { return needItemLists.Select(x => x.maxCount).Sum(); } }
        public int currentCoin { get { return m_user.coin; } }
        public int needCoin { get { return m_upgradeDef.needCoin; } }
        /// <summary>
        /// The required duration is cast to TimeSpan and formatted by LanguageHelper, with 3 passed
        /// as its second argument.
        /// </summary>
        public string needTime { get { var time = m_upgradeDef.needTime; return LanguageHelper.FormatTimeSpan((TimeSpan)time, 3); } }

        public bool reqItem { get { return needItemLists.Count != 0; } }
        public bool activeRankupButton { get { return !forbidden; } }
        public string unlockCondition
        {
            get
            {

                // Checks run in the same order as forbidden, so only the first failing reason is
                // shown; the level message has the required level inserted.
                if (forbiddenByLevel) return string.Format(GameString.GetString(Message.Common_msg.RANKUP_LEVEL_LOCK), m_upgradeDef.level.value);
                else if (forbiddenByBuyableLimit) return GameString.GetString(Message.Common_msg.RANKUP_BUILDABLE_NUM_LOCK);
                else if (forbiddenPromotion)
                {
                    // The density message depends on which side of the promotion threshold the
                    // building's peopleRate lies: below it gives the density-up text, at or above
                    // it the density-down text.
                    var message = m_beforeBuilding.peopleRate < (m_upgradeDef.promotionthreshold) ? Message.Common_msg.RANKUP_DENSITY_UP_LOCK : Message.Common_msg.RANKUP_DENSITY_DOWN_LOCK;
                    return GameString.GetString(message);
                }
                else return string.Empty;
            }

        }

        /// <summary>
        /// Fixed to true; isPayableCost compares coin only.
        /// </summary>
        public bool isCoinCost { get { return true; } }
        public bool isPayableCost { get { return currentCoin >= needCoin; } }

        void OnClickBeforeInfo() { OnClickBuildingInfo.SafeInvoke(m_beforeBuilding.def, m_beforeBuilding); }
        /// <summary>
        /// Passes null for the building model, since the target exists only as a definition here.
        /// </summary>
        void OnClickAfterInfo() { OnClickBuildingInfo.SafeInvoke(m_afterBuildingDef, null); }

        /// <summary>
        /// Appends x2 whenever the promotion combines more than one building, matching the double
        /// layouts.
        /// </summary>
        public string beforeBuildingName { get { return m_beforeBuilding.def.name + (!isSingle ? " x2" : string.Empty); } }
        public string afterBuildingName { get { return m_afterBuildingDef.name; } }
        public SpriteRepresentation beforeBuildingSprite { get { return m_beforeBuilding.def.icon; } }
        public SpriteRepresentation afterBuildingSprite { get { return m_afterBuildingDef.icon; } }
        public List<RankUpTabViewModel> needItemLists { get; private set; }

        public int totalItemCount
        {
            get
            {
                var total = 0;
                foreach (var item in needItemLists)
                {
                    total += item.maxCount;
                }
                return total;
            }
        }
        public int currentItemCount
        {
            get
            {
                var total = 0;
                foreach (var item in needItemLists)
                {
                    total += item.currentCount;
                }
                return total;
            }
        }
    }
}
