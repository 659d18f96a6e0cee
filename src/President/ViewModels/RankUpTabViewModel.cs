/*
 * Presents one required item of an upgrade or repair: its icon, its name, how many the user holds
 * against how many are needed, and the price of the shortfall. The item model and the user are
 * held by reference, and every count property reads the user's inventory each time it is read, so
 * values follow inventory changes once SetDirty prompts a refresh. The constructor wires OnItem so
 * that a tap goes either to the use callback or to the buy callback.
 */
using UnityEngine;
using System;
using System.Linq;
using Core;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class RankUpTabViewModel : ViewModel
    {
        #region Pubclic
        public Command OnItem = () => { };
        public Command OnFriend = () => { };
        public Action<ItemModel> OnUsedItem = _ => { };
        public Action<ItemModel> OnBuyItem = _ => { };
        #endregion

        #region Private
        private ItemModel m_itemModel;
        private UserModel m_user;
        #endregion

        public RankUpTabViewModel(ItemModel itemModel,BuildingModel buildingModel,UserModel user,bool unlock)
        {
            m_itemModel = itemModel;
            m_user = user;
            // The unlock flag is fixed at construction; callers pass a value computed once, so it
            // does not follow later changes.
            unlocked = unlock;
            OnItem += OnUsed;
            OnFriend += OnApplyFriend;
        }

        public SpriteRepresentation itemIcon { get { return m_itemModel.item.icon; } }
        public string itemName { get { return m_itemModel.item.name; } }
        public bool enoughItem { get { return m_user.IsPayable(m_itemModel); } }
        public bool haveItem { get { return m_user.items != null && m_user.items.GetCount(m_itemModel.item) > 0; } }
        public bool completed { get { return currentCount >= maxCount; } }
        public bool unlocked { get; private set; }

        /// <summary>
        /// Clamped to maxCount so progress never exceeds the requirement; e.g. holding 7 of a
        /// 5-item need gives 5, while userHaveCount still reports 7.
        /// </summary>
        public int currentCount { get { return Mathf.Min(maxCount, m_user.items.GetCount(m_itemModel.item)); } }
        public int maxCount { get { return m_itemModel.count; } }
        public int userHaveCount { get { return m_user.items.GetCount(m_itemModel.item); } }

        public PriceModel price
        {
            get
            {
                // Only the missing units are priced: need 5 and hold 2 gives Mul(3); once
                // completed this is Mul(0).
                var newCount = maxCount - currentCount;
                return m_itemModel.item.price.Mul(newCount);
            }
        }

        void OnUsed()
        {
            // haveItem only checks for at least one held unit, not the full amount, so holding 1
            // of 5 still takes the use path.
            if (haveItem)
            {
                OnUsedItem.SafeInvoke(m_itemModel);
            }
            else
            {
                OnBuyItem.SafeInvoke(m_itemModel);
            }
            // Runs after either callback, because the inventory may have changed.
            SetDirty();
        }

        void OnApplyFriend()
        {
            logger.Error("TODO フレンド依頼");
            SetDirty();
        }
    }
}
