/*
 * Backs the repair dialog for a broken building, where both sides show the same definition, first
 * with its broken icon and then with its normal icon. The constructor reads the repair price once
 * from RepairPrice and turns its item list into RankUpTabViewModel rows that are always unlocked.
 * The coin and item progress properties then read the user and those rows live. Building info
 * requests go out through OnClickBuildingInfo.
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
    public class RepairViewModel  : ViewModel
    {
        #region Pubclic
        #region 外部呼び出し
        public Action<Models.Defs.BuildingDef, BuildingModel> OnClickBuildingInfo;
        #endregion
        public Command OnClose = () => { };
        public Command OnClickRepair = () => { };
        #endregion

        #region Private
        BuildingModel m_beforeBuilding;
        Models.Defs.BuildingDef m_afterBuildingDef;
        UserModel m_user;
        #endregion


        public RepairViewModel(BuildingModel build, UserModel user)
        {
            m_beforeBuilding = build;
            // The after definition is the building's own def, because a repair restores the same
            // building rather than changing its type.
            m_afterBuildingDef = m_beforeBuilding.def;
            m_user = user;
            // The price is captured once, so needCoin and the item rows keep these values even if
            // the repair cost changes later.
            m_price = m_beforeBuilding.RepairPrice();
            // Every row is passed true for unlock, since repair has no lock conditions, unlike
            // rank-up.
            needItemLists = m_price.items.Select(x => new RankUpTabViewModel(x,m_beforeBuilding,m_user,true))
                                         .ToList();
        }

        public float itemProgress { get { return needItemLists.Select(item => item.currentCount).Sum(); } }
        public float maxItemProgress { get { return needItemLists.Select(item => item.maxCount).Sum(); } }
        public int currentCoin { get { return m_user.coin; } }
        /// <summary>
        /// Casts the price's coin value to int, dropping any fraction.
        /// </summary>
        public int needCoin { get { return (int)m_price.coin; } }
        /// <summary>
        /// Reads the price's item list directly; this matches needItemLists being non-empty, since
        /// the rows are built from that list.
        /// </summary>
        public bool reqItem { get { return m_price.items.Any(); } }
        public bool isCoinCost { get { return true; } }
        public bool isPayableCost { get { return currentCoin >= needCoin;} }
        void OnClickAfterInfo() { OnClickBuildingInfo.SafeInvoke(m_afterBuildingDef, null); }

        public string beforeBuildingName { get { return m_beforeBuilding.def.name; } }
        public string afterBuildingName { get { return m_afterBuildingDef.name; } }
        /// <summary>
        /// The broken icon is used here, while afterBuildingSprite shows the normal icon of the
        /// same def.
        /// </summary>
        public SpriteRepresentation beforeBuildingSprite { get { return m_beforeBuilding.def.GetBrokenIcon(); } }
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
        public int  currentItemCount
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
        private Models.PriceModel m_price;
    }
}
