/*
 * Base view model for one store entry. It wraps a store item for a user and derives lock state,
 * lock message, price flags and buyability from the user's level, VIP level and the feature flags.
 * The static Create factory picks the building or land subclass by the item's interface, and
 * subclasses override the virtual lock and limit members. Level checks switch to the team's level
 * when the current session's area allows buying by team. The constructor subscribes to the user's
 * events, so Dispose must be called to unhook it.
 */
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tutorial;
using President.Views;
using UnityEngine;

namespace President.ViewModels
{
    public abstract class StoreItemViewModel : ViewModel
    {
        protected UserModel m_user;
        protected IStoreItem m_item;
        protected Features m_features;
        protected string m_unlockCondition;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="user">ユーザーモデル</param>
        /// <param name="data">ストアアイテムデータ</param>
        public StoreItemViewModel(UserModel user, IStoreItem data, Features features)
        {
            // The info command opens an info window only for items implementing
            // IBuildingStoreItem; for other items it does nothing.
            OnInfo += () => 
            {
                var iBuildingData = data as IBuildingStoreItem;
                if (iBuildingData != null)
                {
                    var ui = new InfoWindowViewModel(iBuildingData.building.GetTemporary());
                    PanelManager.Instance.Show<BasicPanel>("InfoWindowPanel", ui);
                }
            };
            m_user = user;
            m_item = data;
            m_features = features;
            // Any user event marks this view dirty, so lock and price state is read again.
            m_user.OnEvent += HandleEvent;
        }

        public IStoreItem item
        {
            get { return m_item; }
        }

        public PriceModel price
        {
            get { return m_item.GetPrice(m_user); }
        }

        public ViewModel description
        {
            get
            {
                // Only StoreBuildingDef items get a description; every other item returns null.
                var building = m_item as StoreBuildingDef;
                return building == null
                    ? null
                    : new BuildingDescriptionViewModel(this, building.building.GetTemporary());
            }
        }

        public override void Dispose()
        {
            m_user.OnEvent -= HandleEvent;
        }

        void HandleEvent (UserModel.Event evt)
        {
            SetDirty();
        }

        public static StoreItemViewModel Create(UserModel user, IStoreItem item, Features features)
        {
            if (item is IBuildingStoreItem)
            {
                // Any item that is not a building item goes to the land view model, cast with as
                // to IStoreDef.
                return new BuildingStoreItemViewModel(user, (item as IBuildingStoreItem), features);
            }
            else
            {
                return new LandStoreItemViewModel(user, (item as IStoreDef), features);
            }
        }

        public Command OnInfo;
        public Command OnSelect;

        /// <summary>
        /// アイテム名
        /// </summary>
        public string name
        {
            get { return m_item.name; }
        }

        /// <summary>
        /// 情報表示可能かどうか
        /// </summary>
        public bool infoAvailable
        {
            get;
            private set;
        }

        /// <summary>
        /// マルチプレイかどうか
        /// </summary>
        protected bool isMultiPlay
        {
            get { return Session.current.isMulti; }
        }

        /// <summary>
        /// チーム所属しているか
        /// </summary>
        protected bool isTeam
        {
            get { return Session.current.areaSetting.buyableByTeam; }
        }

        /// <summary>
        /// レベル
        /// </summary>
        protected ILevelable teamOrUserLevel
        {
            get { return isTeam ? (ILevelable)teamLevel : userLevel; }
        }

        protected TeamLevelDef teamLevel
        {
            get { return m_user.GetTeam().level; }
        }

        protected LevelDef userLevel
        {
            // In team mode the team level is converted to a LevelDef, so locked compares the
            // team's level with the item's required level.
            get { return isTeam ? m_user.GetTeam().level.ToLevel() : m_user.effectiveLevel; }
        }

        protected VipLevelDef userVipLevel
        {
            get { return m_user.vipLevel; }
        }

        protected int GetLevelPeople(Models.Defs.LevelDef level)
        {
            // Only the id is taken from level and looked up in the team or user table. For
            // example, a required level id of 5 shows the team table's target value for 5 in team
            // mode.
            int id = level.id;
            return isTeam ? Def<TeamLevelDef>.Get(id).GetTargetValue() : Def<LevelDef>.Get(id).GetTargetValue();
        }

        /// <summary>
        /// 解放に必要なレベルの人口
        /// </summary>
        protected int itemLevelPeople
        {
            get
            {
                return GetLevelPeople(m_item.requiredLevel);
            }
        }

        public void Lock(string condition)
        {
            // A non-null condition locks the item regardless of level and becomes its lock
            // message; passing null removes this lock.
            m_unlockCondition = condition;
            SetDirty();
        }

        /// <summary>
        /// 現在ロックされているか
        /// </summary>
        public virtual bool locked
        {
            // Any one of the four conditions is enough to lock the item.
            get { return m_unlockCondition != null || userLevel < m_item.requiredLevel || isLimitedByBuyableCount || insufficientVipLevel; }
        }

        public bool insufficientVipLevel
        {
            get { return userVipLevel < m_item.requiredVipLevel; }
        }

        /// <summary>
        /// ロックしている条件
        /// </summary>
        public virtual string unlockCondition
        {
            get
            {
                // The message prefers an explicit condition, then a VIP shortfall; otherwise it
                // formats the people target of the required level.
                if (m_unlockCondition != null)
                {
                    return m_unlockCondition;
                }

                int value;
                if (insufficientVipLevel)
                {
                    value = m_item.requiredVipLevel.GetValue();
                    return string.Format(GameString.GetString(Message.Common_msg.BUILD_VIP_LEVEL_LOCK), value);
                }
                else
                {
                    value = itemLevelPeople;
                    return string.Format(GameString.GetString(Message.Common_msg.BUILD_LEVEL_LOCK), value);
                }
            }
        }

        /// <summary>
        /// アイコンスプライト
        /// </summary>
        public SpriteRepresentation sprite
        {
            get { return m_item.icon; }
        }

        public bool hasInfoButton
        {
            get { return (m_item as StoreBuildingDef) != null && !TutorialController.Instance.processing; }
        }

        public bool isPayable
        {
            get { return payableResult; }
        }

        public bool isPayableCost
        {
            get
            {
                // With BUY_FREE off in the grid features, cost never blocks. Otherwise only coin,
                // gold or battle point shortfalls count, and any other failure reason is ignored.
                if (!GridFacade.Instance.features[FeatureType.BUY_FREE])
                {
                    return true;
                }

                var faild = m_user.FailDetail(m_item.GetPrice(m_user));

                return !faild.Any(x => x == PayableResult.InsufficientCoin
                                        || x == PayableResult.InsufficientGold
                                        || x == PayableResult.InsufficientBattlePoint);
            }
        }

        public PayableResult payableResult
        {
            get
            {
                // Reads the features passed to the constructor, whereas isPayableCost reads the
                // grid's features.
                if (!m_features[FeatureType.BUY_FREE])
                {
                    // With BUY_FREE off, the item counts as payable without the price being
                    // checked.
                    return PayableResult.Succeeded;
                }

                return m_user.IsPayable(m_item.GetPrice(m_user));
            }
        }

        public bool isBuyable
        {
            get { return !locked && isPayable && !isLimitedByBuyableCount; }
        }

        public bool hasBuyableLimit
        {
            get { return false; }
        }

        public bool hasCost
        {
            get { return true; }
        }

        public bool isCoinCost
        {
            get { return (int)price.coin > 0; }
        }

        public bool isGoldCost
        {
            get { return (int)price.gold > 0; }
        }

        public bool isBpCost
        {
            get { return (int)price.point > 0; }
        }

        public int cost
        {
            get
            {
                // Shows one cost, chosen by priority coin, then gold, then point. For example,
                // coin 0, gold 50 and point 10 gives 50, and a price with no coin or gold gives
                // the point value.
                return isCoinCost ? (int)price.coin : (isGoldCost ? (int)price.gold : (int)price.point);
            }
        }

        /// <summary>
        /// NEW! 表示を行うかどうか
        /// </summary>
        public bool isNew
        {
            // Reads the new flag from app-wide player prefs, keyed by this item.
            get { return App.Main.Instance.playerPrefsModel.newStoreItems.isNew(this.item); }
        }

        /// <summary>
        /// 購入制限があるかどうか
        /// </summary>
        public virtual bool isLimitedByBuyableCount
        {
            // This base version applies no purchase limit; subclasses override it.
            get { return false; }
        }

        /// <summary>
        /// 建物・土地以外であるかどうか
        /// </summary>
        public virtual bool isOther
        {
            get { return true; }
        }

        /// <summary>
        /// 購入個数とレベルの制限を合わせたもの
        /// </summary>
        public virtual bool IsLimitedByBuyableCountAndLevel
        {
            get { return false; }
        }

        /// <summary>
        /// 購入数情報
        /// </summary>
        public virtual string quantityDesc
        {
            get { return string.Empty; }
        }
    }
}
