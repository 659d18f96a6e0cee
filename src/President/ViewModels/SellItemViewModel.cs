/*
 * Backs the panel for selling an item, or for using it as a capsule. The constructor appends
 * private handlers to the public commands: minus and plus step sellCount between 0 and the item's
 * count, and Sell passes the count to the user model. Sell also stores the coins earned, which
 * coinEffect hands out once. When the last unit is sold, the item is dropped and the panel
 * switches to its empty state.
 */
using UnityEngine;
using President.Models;
using Core;

namespace President.ViewModels
{
    public class SellItemViewModel : ViewModel
    {
        private ItemModel m_item;
        private int m_coin;

        public Command OnMinus = new Command(() => {});

        public Command OnPlus = new Command(() => {});

        public Command OnSell = new Command(() => {});

        public Command OnUseCapsule = new Command(() => { });

        public SellItemViewModel(ItemModel item)
        {
            m_item = item;

            // イベント登録
            this.OnMinus += new Command(this.LessCount);
            // += keeps the initial no-op and adds the handler after it.
            this.OnPlus += new Command(this.AddCount);
            this.OnSell += new Command(this.Sell);
            this.OnUseCapsule += new Command(this.UseCapsule);
        }

        public ItemModel model
        {
            get { return m_item; }
        }

        public bool selectItem
        {
            get
            {
                // Item and capsule modes exclude each other: a capsule seen in friend view goes to
                // capsule mode, so selectItem is false for it.
                return m_item != null && selectCapsule == false;
            }
        }

        public bool selectCapsule
        {
            get
            {
                return m_item != null && m_item.item.isCapsule == true && Session.current.isFriendView == true;
            }
        }

        public bool noneItem
        {
            get
            {
                return selectItem == false && selectCapsule == false;
            }
        }

        public int sellCount { get; private set; }

        public int num
        {
            // Every numeric and text getter below falls back to 0 or an empty string unless
            // selectItem is true, so they still work after the item is cleared.
            get { return selectItem ? model.count : 0; }
        }

        public float sellCountRatio
        {
            get { return selectItem ? (float)sellCount / (float)num : 0f; }
        }

        public string itemName
        {
            get { return selectItem ? m_item.Item.name : string.Empty; }
        }

        public string itemDescription
        {
            get { return selectItem ? m_item.Item.description : string.Empty; }
        }

        public int sellPrice
        {
            // For example, selling 3 units with a saleCoin of 50 gives 150.
            get { return selectItem ? sellCount * m_item.Item.saleCoin: 0; }
        }

        public bool isSellable
        {
            // Needs a positive count and a positive sale price, so items worth 0 coins cannot be
            // sold.
            get { return selectItem && sellCount > 0 && m_item.Item.saleCoin > 0; }
        }

        public int coinEffect
        {
           get 
           { 
               // A one-shot read: the first read after a sale returns the coins earned, and the
               // field resets so later reads give 0.
               int value = m_coin; 
               m_coin = 0;
               return value;
           }
        }

        private void LessCount()
        {
            if( sellCount > 0 )
            {
                --sellCount;
            }
            SetDirty();
        }

        private void AddCount()
        {
            // The upper bound is the owned count, so sellCount never goes above what the player
            // holds.
            if( m_item.count > sellCount)
            {
                ++sellCount;
            }
            SetDirty();
        }

        private void OnSlideMove(object value)
        {
            // The slider value is treated as a fraction of the owned count; for example, 0.4 with
            // 7 items gives 2.8, which rounds to 3.
            sellCount = Mathf.RoundToInt((float)value * m_item.count);
            SetDirty();
        }

        private void Sell()
        {
            // The count is saved before SellItem runs, because the sale may change m_item.count.
            int beforeNum = m_item.count;
            Session.current.user.SellItem( m_item, sellCount );
            m_coin = m_item.Item.saleCoin * sellCount;

            // アイテムを全て売却したらモデルを解除する
            if (beforeNum - sellCount <= 0)
            {
                // With m_item set to null, selectItem and selectCapsule become false and noneItem
                // becomes true.
                m_item = null;
            }
            SetDirty();
        }

        private void UseCapsule()
        {
            // ユーザー取得
            UserModel user = Session.current.user;
            
            // カプセル使用
            SocialCapsuleExtensions.SelectCapsule( user, m_item.item.id );
        }
    }
}
