/*
 * Builds the data that the store screen's bindings read. BuildingStoreItemViewModel and
 * LandStoreItemViewModel extend StoreItemViewModel, which holds the user in m_user and the store
 * entry in m_item. Their getters recompute from those on every read, such as cost, stars, resource
 * balance, produced items, the four consume slots compared against the user's inventory, and the
 * reason a building is locked. StoreViewModel picks which category groups appear as tabs and wraps
 * each in a StoreMenuViewModel, which works out that tab's new flag and its badge count.
 * EventStoreItemViewModel locks the event tab until the event's first item has stock.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using President.Models.Defs;
using President.Grid;
using President.Models;
using President.Views;
using Assets.President.ViewModels;

namespace President.ViewModels
{
    public class BuildingStoreItemViewModel : StoreItemViewModel
    {
        public BuildingStoreItemViewModel(UserModel user, IBuildingStoreItem data, Features features)
        :base(user,data,features)
        {
        }

        #region static

        /// <summary>
        /// Indexed by footprint area (shape.x times shape.y). Areas 1, 2, 4, 6, 9, 12 and 16 have
        /// named sprites. Every other index holds the same placeholder string that gridSprite
        /// returns for areas past the end, so a 3 by 3 building reads index 9 and a 5 by 5 one gets
        /// the placeholder.
        /// </summary>
        static string[] s_gridSprites = {
            "__INVALID",
            "CB_UI_Sign_Grid01_A_001",
            "CB_UI_Sign_Grid02_A_001",
            "__INVALID",
            "CB_UI_Sign_Grid03_A_001",
            "__INVALID",
            "CB_UI_Sign_Grid04_A_001",
            "__INVALID",
            "__INVALID",
            "CB_UI_Sign_Grid05_A_001",
            "__INVALID",
            "__INVALID",
            "CB_UI_Sign_Grid06_A_001",
            "__INVALID",
            "__INVALID",
            "__INVALID",
            "CB_UI_Sign_Grid07_A_001"
        };

        #endregion

        #region public

        /// <summary>
        /// The constructor only accepts an IBuildingStoreItem, so this cast of m_item matches what
        /// was passed in.
        /// </summary>
        private BuildingDef building
        {
            get
            {
                return (m_item as IBuildingStoreItem).building;
            }
        }

        /// <summary>
        /// Fetched again through building.GetTemporary() on every access. It feeds every resource,
        /// time and production getter below.
        /// </summary>
        private IHasBuildingParameter buildingParam
        {
            get
            {
                return building.GetTemporary();
            }
        }

        public string gridSprite
        {
            get
            {
                // The product is truncated to int before the table lookup. For example, a 2 by 3
                // shape gives index 6.
                var size = building.shape;
                var number = (int)(size.x * size.y);
                if (s_gridSprites.Length > number)
                {
                    return s_gridSprites[number];
                }
                return "__INVALID";
            }
        }

        /// <summary>
        /// The five star flags are cumulative thresholds. A building with 3 stars sets star1, star2
        /// and star3 and clears star4 and star5.
        /// </summary>
        public bool star1
        {
            get
            {
                return building.stars >= 1;
            }
        }

        public bool star2
        {
            get
            {
                return building.stars >= 2;
            }
        }

        public bool star3
        {
            get
            {
                return building.stars >= 3;
            }
        }

        public bool star4
        {
            get
            {
                return building.stars >= 4;
            }
        }

        public bool star5
        {
            get
            {
                return building.stars >= 5;
            }
        }

        public bool isApprove
        {
            get
            {
                // Type ids 1, 2, 3 and 4 or more split across isMoney, isApprove, isProduct and
                // isOther, so at most one is true. All four are false whenever the inherited
                // isBpCost is set.
                return building.type.id == 2 && !isBpCost;
            }
        }

        public bool isProduct
        {
            get
            {
                return building.type.id == 3 && !isBpCost;
            }
        }

        public bool isMoney
        {
            get
            {
                return building.type.id == 1 && !isBpCost;
            }
        }

        public override bool isOther
        {
            get
            {
                return building.type.id >= 4 && !isBpCost;
            }
        }

        public bool hasInfo
        {
            get
            {
                // True when the building supplies coins, generates items, or produces items.
                return hasCoinInfo || hasProductInfo;
            }
        }

        public bool hasCoinInfo
        {
            get
            {
                return buildingParam.IsCoinSupplier();
            }
        }

        public bool hasProductInfo
        {
            get
            {
                return buildingParam.HasGenerateItem() || buildingParam.HasProductItem();
            }
        }

        /// <summary>
        /// The three product flags and sprites read the same list through GetProductItem. A missing
        /// slot gives false and a null sprite.
        /// </summary>
        public bool hasProduct1
        {
            get
            {
                return GetProductItem(0) != null;
            }
        }

        public bool hasProduct2
        {
            get
            {
                return GetProductItem(1) != null;
            }
        }

        public bool hasProduct3
        {
            get
            {
                return GetProductItem(2) != null;
            }
        }

        public SpriteRepresentation productSprite1
        {
            get
            {
                return GetProductIcon(0);
            }
        }

        public SpriteRepresentation productSprite2
        {
            get
            {
                return GetProductIcon(1);
            }
        }

        public SpriteRepresentation productSprite3
        {
            get
            {
                return GetProductIcon(2);
            }
        }

        /// <summary>
        /// Reads the first consume slot, the same check as hasConsume1.
        /// </summary>
        public bool consumeItem
        {
            get
            {
                return GetConsumeItem(0) != null;
            }
        }

        public bool hasItem1
        {
            get
            {
                return HasItem(0);
            }
        }

        public bool hasItem2
        {
            get
            {
                return HasItem(1);
            }
        }

        public bool hasItem3
        {
            get
            {
                return HasItem(2);
            }
        }

        public bool hasItem4
        {
            get
            {
                return HasItem(3);
            }
        }

        /// <summary>
        /// HasItem is false for an empty slot, so shortageItemN is true both when the user lacks
        /// the amount and when slot N is empty.
        /// </summary>
        public bool shortageItem1
        {
            get
            {
                return !HasItem(0);
            }
        }

        public bool shortageItem2
        {
            get
            {
                return !HasItem(1);
            }
        }

        public bool shortageItem3
        {
            get
            {
                return !HasItem(2);
            }
        }

        public bool shortageItem4
        {
            get
            {
                return !HasItem(3);
            }
        }

        public bool hasConsume1
        {
            get
            {
                return GetConsumeItem(0) != null;
            }
        }

        public bool hasConsume2
        {
            get
            {
                return GetConsumeItem(1) != null;
            }
        }

        public bool hasConsume3
        {
            get
            {
                return GetConsumeItem(2) != null;
            }
        }

        public bool hasConsume4
        {
            get
            {
                return GetConsumeItem(3) != null;
            }
        }

        public int consumeAmount1
        {
            get
            {
                return GetConsumeAmount(0);
            }
        }

        public int consumeAmount2
        {
            get
            {
                return GetConsumeAmount(1);
            }
        }

        public int consumeAmount3
        {
            get
            {
                return GetConsumeAmount(2);
            }
        }

        public int consumeAmount4
        {
            get
            {
                return GetConsumeAmount(3);
            }
        }

        public int userAmount1
        {
            get
            {
                return GetUserAmount(0);
            }
        }

        public int userAmount2
        {
            get
            {
                return GetUserAmount(1);
            }
        }

        public int userAmount3
        {
            get
            {
                return GetUserAmount(2);
            }
        }

        public int userAmount4
        {
            get
            {
                return GetUserAmount(3);
            }
        }

        /// <summary>
        /// Each slot's shortfall comes from LessConsumeAmount, and is negative when the user holds
        /// more than needed.
        /// </summary>
        public int lessConsumeAmount1
        {
            get
            {
                return LessConsumeAmount(0);
            }
        }

        public int lessConsumeAmount2
        {
            get
            {
                return LessConsumeAmount(1);
            }
        }

        public int lessConsumeAmount3
        {
            get
            {
                return LessConsumeAmount(2);
            }
        }

        public int lessConsumeAmount4
        {
            get
            {
                return LessConsumeAmount(3);
            }
        }

        public SpriteRepresentation consumeSprite1
        {
            get
            {
                return GetConsumeIcon(0);
            }
        }

        public SpriteRepresentation consumeSprite2
        {
            get
            {
                return GetConsumeIcon(1);
            }
        }

        public SpriteRepresentation consumeSprite3
        {
            get
            {
                return GetConsumeIcon(2);
            }
        }

        public SpriteRepresentation consumeSprite4
        {
            get
            {
                return GetConsumeIcon(3);
            }
        }

        public string increaseCoin
        {
            get
            {
                // The coin gain comes in as a double and goes through the double overload of
                // FormatParam, which rounds it before signing it.
                return FormatParam(buildingParam.GetIncreaseCoin());
            }
        }

        public string increaseTime
        {
            get
            {
                return LanguageHelper.FormatTimeSpan(buildingParam.GetIncreaseTime());
            }
        }

        /// <summary>
        /// Always true for buildings. LandStoreItemViewModel hides this with false.
        /// </summary>
        public bool hasBuildTime
        {
            get
            {
                return true;
            }
        }

        public string buildTime
        {
            get
            {
                return LanguageHelper.FormatTimeSpan(buildingParam.GetNeedTime());
            }
        }

        public bool isDemanderOrSupplier
        {
            get
            {
                // True for any building whose water or electricity supply differs from its need,
                // in either direction.
                return waterInt != 0 || electricityInt != 0;
            }
        }

        public string water
        {
            get
            {
                return FormatParam(waterInt);
            }
        }

        public string electricity
        {
            get
            {
                return FormatParam(electricityInt);
            }
        }

        /// <summary>
        /// Net water is supply minus need, so positive means a net supplier. Supply 5 and need 2
        /// gives 3, which shows as "+3".
        /// </summary>
        public int waterInt
        {
            get
            {
                return buildingParam.GetWater() - buildingParam.GetNeedWater();
            }
        }

        public int electricityInt
        {
            get
            {
                return buildingParam.GetElectricity() - buildingParam.GetNeedElectricity();
            }
        }

        public bool hasBuyableLimit
        {
            get
            {
                // Checked against the current session and the user's level through m_user.
                return m_user.HasBuyableLimit(building, Session.current, userLevel);
            }
        }

        public string buyableCount
        {
            get
            {
                // m is the purchase cap for this building at the user's level. The format receives
                // the count already used (m minus remaining) and the cap, so a cap of 3 with 1
                // remaining passes 2 and 3.
                var m = LevelBuildingGroupDef.GetBuyableNum(building, userLevel);
                return string.Format(GameString.GetString(Message.Common_msg.BUILD_BUYABLE_LIMIT), m - buyableCountInt, m);
            }
        }

        public int buyableCountInt
        {
            get
            {
                // With no limit, 1 is returned, so isLimitedByBuyableCount stays false and
                // buyableCount reads m minus 1.
                if (hasBuyableLimit)
                {
                    return m_user.GetBuyableNum(building, Session.current, userLevel);
                }
                else
                {
                    return 1;
                }
            }
        }

        public override bool isLimitedByBuyableCount
        {
            get
            {
                return buyableCountInt == 0;
            }
        }

        public override string unlockCondition
        {
            get
            {
                // Reasons are checked in a fixed order: VIP level first, then user level. After
                // that comes the next level that would raise the buyable count, and the first
                // failing check sets the message.
                if (userVipLevel < m_item.requiredVipLevel)
                {
                    var vipLevel = m_item.requiredVipLevel.GetValue();
                    return string.Format(GameString.GetString(Message.Common_msg.BUILD_VIP_LEVEL_LOCK), vipLevel);
                }
                if (userLevel < m_item.requiredLevel)
                {
                    var people = NumericValueFormatter.FormatNumericSeparatorForGameUI(itemLevelPeople);
                    return string.Format(GameString.GetString(Message.Common_msg.BUILD_LEVEL_LOCK), people);
                }
                var nextLevel = LevelBuildingGroupDef.GetNextBuyableLevel(building, m_user, teamOrUserLevel);
                // No later level allows more of this building, so the alert for reaching the
                // building limit is returned instead of a level requirement.
                if (nextLevel == null)
                {
                    return GameString.GetString(Message.Common_msg.BUILDING_LIMIT_ALERT);
                }
                // Shows the people count needed for the next level that raises the limit,
                // formatted with the game's numeric separators.
                var requiredPeople = NumericValueFormatter.FormatNumericSeparatorForGameUI(GetLevelPeople(nextLevel));
                return string.Format(GameString.GetString(Message.Common_msg.BUILD_LEVEL_LOCK), requiredPeople);
            }
        }

        public override string quantityDesc
        {
            get
            {
                // Only StoreBuildingDef carries a quantity. A quantity of 3 shows "x3", while 1, 0
                // or another item type shows nothing.
                var storeBuilding = m_item as StoreBuildingDef;
                if (storeBuilding != null && storeBuilding.quantity > 1)
                {
                    return "x" + storeBuilding.quantity;
                }
                return string.Empty;
            }
        }

        public override bool IsLimitedByBuyableCountAndLevel
        {
            get
            {
                var nextLevel = LevelBuildingGroupDef.GetNextBuyableLevel(building, m_user, teamOrUserLevel);
                // True only when the remaining count is zero and no later level raises the cap, so
                // the purchase stays blocked however much the user levels up.
                if (nextLevel == null && isLimitedByBuyableCount)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Rounds with Round.ToInt and then applies the int overload's sign rule.
        /// </summary>
        private string FormatParam(double param)
        {
            return FormatParam(Round.ToInt(param));
        }

        private string FormatParam(int param)
        {
            // Zero shows plainly and negatives keep their own minus sign, while positives get a
            // "+" prefix. So 5 gives "+5" and -3 gives "-3".
            if (param == 0)
            {
                return "0";
            }
            return param <= 0 ? param.ToString() : "+" + param;
        }

        private SpriteRepresentation GetProductIcon(int index)
        {
            var def = GetProductItem(index);
            if (def == null)
            {
                return null;
            }
            return def.icon;
        }

        private ItemDef GetProductItem(int index)
        {
            // Generated items take precedence. If the building has any, the product list is never
            // read, even for an index past the generated list's end, which then gives null.
            if (buildingParam.HasGenerateItem())
            {
                var defs = buildingParam.GetGenerateItems().ToArray();
                return defs.Length <= index ? null : defs[index].item;
            }
            if (buildingParam.HasProductItem())
            {
                var defs = buildingParam.GetProductItems().ToArray();
                return defs.Length <= index ? null : defs[index].item;
            }
            return null;
        }

        private SpriteRepresentation GetConsumeIcon(int index)
        {
            var item = GetConsumeItem(index);
            // A missing slot gives a null icon, matching GetProductIcon's behavior.
            return item != null ? item.item.icon : null;
        }

        private int GetConsumeAmount(int index)
        {
            var item = GetConsumeItem(index);
            return item != null ? item.count : 0;
        }

        private int GetUserAmount(int index)
        {
            // Gives 0 both for an empty slot and when the user has no entry for the item.
            var item = GetConsumeItem(index);
            if (item == null)
            {
                return 0;
            }
            var user = m_user.items.Get(item.item);
            if (user == null)
            {
                return 0;
            }
            return user.count;
        }

        /// <summary>
        /// Needed minus held for slot index. Needing 5 and holding 2 gives 3, holding 7 gives -2,
        /// and an item absent from the inventory gives the full 5.
        /// </summary>
        private int LessConsumeAmount(int index)
        {
            var item = GetConsumeItem(index);
            if (item == null)
            {
                return 0;
            }
            var consume = GetConsumeAmount(index);
            var user = m_user.items.Get(item.item);
            if (user == null)
            {
                return consume;
            }
            return consume - user.count;
        }

        /// <summary>
        /// True only when the slot exists, the user has the item, and the held count reaches the
        /// required count.
        /// </summary>
        private bool HasItem(int index)
        {
            var item = GetConsumeItem(index);
            if (item == null)
            {
                return false;
            }
            var user = m_user.items.Get(item.item);
            if (user == null)
            {
                return false;
            }
            return user.count >= item.count;
        }

        /// <summary>
        /// Consume slots exist only on StoreBuildingDef entries. Any other store item, a null list,
        /// or an index at or past the list's count gives null, so every per-slot getter above
        /// treats these cases as empty.
        /// </summary>
        private ItemModel GetConsumeItem(int index)
        {
            var storeBuilding = m_item as StoreBuildingDef;
            if (storeBuilding != null)
            {
                var items = storeBuilding.items;
                if (items != null && items.Count > index)
                {
                    return items[index];
                }
                return null;
            }
            return null;
        }

        public bool isSpecialist
        {
            get
            {
                var storeBuilding = m_item as StoreBuildingDef;
                // The building counts as a specialist when its activeSkill is set. specialistImage
                // below follows the same test to reach the staff's tall image.
                return storeBuilding != null && storeBuilding.building.activeSkill != null;
            }
        }

        public SpriteRepresentation specialistImage
        {
            get
            {
                var storeBuilding = m_item as StoreBuildingDef;
                if (storeBuilding != null && storeBuilding.building.activeSkill != null)
                {
                    return storeBuilding.building.activeSkill.descDef.staff.tallImage;
                }
                return null;
            }
        }

        /// <summary>
        /// Only training buildings produce a list. Each product item of the building's default
        /// parameters, not the temporary ones, becomes one nested view model, and other buildings
        /// return null.
        /// </summary>
        public List<AttackerViewModel> attackers
        {
            get 
            {
                if (building.isTrainingBuilding)
                {
                    var v = building.GetDefaultParam().GetProductItems();
                    // An item that isn't a SpecialistItemDef turns into null through the as cast.
                    // Its nested view model then keeps default values.
                    return v.Select(a => new AttackerViewModel(a.item as SpecialistItemDef)).ToList();
                }
                return null;
            }
        }

        /// <summary>
        /// Captures a trained unit's name, images, per-second damage, hp and description once at
        /// construction. The getters return those stored values.
        /// </summary>
        public class AttackerViewModel : ViewModel
        {
            private string m_name;
            private SpriteRepresentation m_icon; 
            private SpriteRepresentation m_image; 
            private int m_damage;
            private int m_hp;
            private string m_description;

            public AttackerViewModel(SpecialistItemDef attacker)
            {
                if (attacker == null)
                {
                    // A null def leaves every field at its default: null strings and sprites, and
                    // zero damage and hp.
                    return;
                }
                // The stats come from the current session user's level for this unit rather than
                // from the item definition.
                var attackerLevel = Session.current.user.GetAttackerLevel(attacker.attacker.Reference);
                m_name = attacker.name;
                m_icon = attacker.icon;
                m_image = attacker.attacker.sprite;
                // Damage is shown per second, truncated to a whole number, so 100 damage
                // every 2.5 seconds shows as 40.
                m_damage = (int)(attackerLevel.attackDamage / attackerLevel.attackInterval.TotalSeconds);
                m_hp = attackerLevel.hp;
                m_description = attacker.attacker.description;
            }

            public string name
            {
                get
                {
                    return m_name;
                }
            }

            public SpriteRepresentation icon
            {
                get
                {
                    return m_icon;
                }
            }

            public SpriteRepresentation image
            {
                get
                {
                    return m_image;
                }
            }

            public int damage
            {
                get
                {
                    return m_damage;
                }
            }

            public int hp
            {
                get
                {
                    return m_hp;
                }
            }

            public string description
            {
                get
                {
                    return m_description;
                }
            }

            public void OnClick()
            {
                // Opens the info panel with this view model as its data, so the panel binds to the
                // captured fields.
                PanelManager.Instance.Show<BasicPanel>("AttackerInfoPanel", this);
            }
        }
        #endregion
    }

    /// <summary>
    /// A plot of land in the store. Most building-only getters are redeclared here as constants so
    /// the shared item layout hides building details.
    /// </summary>
    public class LandStoreItemViewModel : StoreItemViewModel
    {
        public LandStoreItemViewModel(UserModel user, IStoreDef data, Features features)
            : base(user, data, features)
        {
        }

        /// <summary>
        /// These members are declared without override, so they hide the base members. Code that
        /// reaches the object through the base type does not see them.
        /// </summary>
        public string gridSprite
        {
            get
            {
                return null;
            }
        }

        public override bool locked
        {
            get
            {
                // Land is locked only when it is a StoreLandDef with limited set, and
                // unlockCondition then gives the limited message.
                var s = m_item as StoreLandDef;
                return s != null && s.limited;
            }
        }

        public override string unlockCondition
        {
            get
            {
                return GameString.GetString(Message.Common_msg.BUILD_LIMITED);
            }
        }

        public int cost
        {
            get
            {
                // A locked plot shows a cost of 0, while an open plot shows the base price.
                return locked ? 0 : base.cost;
            }
        }

        public bool hasBuildTime
        {
            get
            {
                return false;
            }
        }

        public bool hasConsume1
        {
            get
            {
                return false;
            }
        }

        public bool hasConsume2
        {
            get
            {
                return false;
            }
        }

        public bool hasConsume3
        {
            get
            {
                return false;
            }
        }

        public bool hasConsume4
        {
            get
            {
                return false;
            }
        }

        public bool isSpecialist
        {
            get
            {
                return false;
            }
        }

        public bool isApprove
        {
            get
            {
                return false;
            }
        }

        public bool isProduct
        {
            get
            {
                return false;
            }
        }

        public bool isMoney
        {
            get
            {
                return false;
            }
        }

        public string buildTime
        {
            get
            {
                return string.Empty;
            }
        }

        public string buyableCount
        {
            get
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Data for one category tab in the store menu. It holds the group def and the user, and it
    /// reads its sprites lazily.
    /// </summary>
    public class StoreMenuViewModel : ViewModel
    {
        private StoreCategoryGroupDef m_def;
        private UserModel m_user;
        private SpriteRepresentation m_icon;
        private SpriteRepresentation m_title;
        private SpriteRepresentation m_title2;

        public StoreMenuViewModel(StoreCategoryGroupDef def, UserModel user)
        {
            m_def = def;
            m_user = user;
        }

        public SpriteRepresentation icon
        {
            get
            {
                // The def's sprite is cached on first read. If the def has none, it is read again
                // on each access.
                return m_icon = m_icon ?? m_def.icon;
            }
        }

        public SpriteRepresentation title
        {
            get
            {
                return m_title = m_title ?? m_def.title;
            }
        }

        public SpriteRepresentation title2
        {
            get
            {
                return m_title2 = m_title2 ?? m_def.title2;
            }
        }

        public bool isNew
        {
            get
            {
                // The tab counts as new when any item in the player prefs' new store list belongs
                // to this category group, compared with ==.
                return SingletonBehaviour<App.Main>.Instance.playerPrefsModel.newStoreItems.items.Any(item => item.category.group == m_def);
            }
        }

        public bool showBadge
        {
            get
            {
                // The badge is hidden only in a session that is both multi and pseudo.
                if (Session.current.isMulti && Session.current.isPseudo)
                {
                    return false;
                }
                return true;
            }
        }

        public int categoryNum
        {
            get
            {
                // Groups on the constants' ignore list and any group that isn't NORMAL always
                // count 0.
                if (ConstantsDef.Instance.ignoreBadgeCategoryGroupId.Contains(m_def.id))
                {
                    return 0;
                }
                if (m_def.type != CategoryType.NORMAL)
                {
                    return 0;
                }
                var limit = GridFacade.Instance.session.storeLimit;
                // Sums the remaining buyable counts for this group. It takes store buildings in
                // the group that the session's store limit doesn't block and that are at or below
                // the user's level, then groups them by building group so each group counts once
                // through its first building. Unlimited groups, reported as int.MaxValue, are
                // skipped, so counts of 2 and MaxValue give 2.
                return Def<StoreBuildingDef>.GetAll()
                    .Where(s => s.category.group.id == m_def.id)
                    .Where(s => !limit.isBlocked(s))
                    .Where(s => s.requiredLevel.GetValue() <= m_user.level.GetValue())
                    .GroupBy(s => Core.BuildingGroupExtensions.GetGroup(s.building))
                    .Select(s => m_user.GetBuyableNum(s.FirstOrDefault().building, Session.current))
                    .Where(s => s != int.MaxValue)
                    .Sum();
            }
        }
    }

    /// <summary>
    /// The store panel's top-level view model. It adds category tabs, the four atomic item counts,
    /// VIP progress and shared-purchase counters to the wallet data.
    /// </summary>
    public class StoreViewModel : WalletViewModel
    {
        #region static
        
        /// <summary>
        /// Id of the gacha group looked up by gachaCategoryIndex.
        /// </summary>
        private const int GACHA_CATEGORY_ID = 13;
        
        #endregion
        
        private UserModel m_user;
        private PanelBuild m_panel;

        public Command OnGacha;
        public Command OnGoldTos;
        public Command OnComTrans;
        public Command OnPayment;

        public StoreViewModel(UserModel user, PanelBuild panel)
        : base(user)
        {
            m_user = user;
            m_panel = panel;

            // In a multi session, groups meant only for single play start the hide list. Groups
            // blocked by the session's store limit are then added in either kind of session.
            var hideIds = !GridFacade.Instance.session.isMulti ? new List<int>() : ConstantsDef.Instance.singleOnlyCategoryGroupIds.ToList();
            if (GridFacade.Instance.session.storeLimit != null) {
                hideIds.AddRange(GridFacade.Instance.session.storeLimit.block.categories);
            }
            
            // Groups keep GetAll's order after the hide and event filters. menu is built from this
            // list, so menu and menuCategoryGroups share indexes.
            menuCategoryGroups = Def<StoreCategoryGroupDef>.GetAll()
                .Where(x => hideIds.All(h => h != x.id))
                .Where(x => checkEnvetCategory(x))
                .ToList();

            menu = menuCategoryGroups
            .Select(x => new StoreMenuViewModel(x, m_user))
            .Cast<ViewModel>().ToList();
        }

        public bool checkEnvetCategory(StoreCategoryGroupDef def)
        {
            // Groups that aren't event types always pass. Both EVENT and GACHAEVENT groups need
            // the event shop turned on and their id listed in showEnvetCategory.
            if (def.type != CategoryType.EVENT && def.type != CategoryType.GACHAEVENT)
            {
                return true;
            }
            
            if (!GridFacade.Instance.session.showEventShop)
            {
                return false;
            }

            return GridFacade.Instance.session.showEnvetCategory.Contains(def.id);
        }

        public int atom1
        {
            get
            {
                // The four atom getters and sprites read fixed indexes 0 to 3 of atomicItems, so
                // that list needs at least four entries or the getter throws.
                return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[0]);
            }
        }

        public int atom2
        {
            get
            {
                return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[1]);
            }
        }

        public int atom3
        {
            get
            {
                return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[2]);
            }
        }

        public int atom4
        {
            get
            {
                return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[3]);
            }
        }

        public SpriteRepresentation atomSprite1
        {
            get
            {
                return ConstantsDef.Instance.atomicItems[0].icon;
            }
        }

        public SpriteRepresentation atomSprite2
        {
            get
            {
                return ConstantsDef.Instance.atomicItems[1].icon;
            }
        }

        public SpriteRepresentation atomSprite3
        {
            get
            {
                return ConstantsDef.Instance.atomicItems[2].icon;
            }
        }

        public SpriteRepresentation atomSprite4
        {
            get
            {
                return ConstantsDef.Instance.atomicItems[3].icon;
            }
        }

        public bool isCategoryClosed
        {
            get
            {
                // isCategoryClosed and categoryOpenExp pass straight through to the owning
                // PanelBuild.
                return m_panel.isCategoryClosed;
            }
        }

        public bool isShowTerms
        {
            get;
            set;
        }

        public bool isShowTermsBottom
        {
            get;
            set;
        }

        public bool isShareBuyableCount
        {
            get;
            set;
        }

        public int shareBuyableCount
        {
            get;
            set;
        }

        public int shareBuyableCountMax
        {
            get;
            set;
        }

        public string shareBuyables
        {
            get
            {
                // Shows the remaining count over the cap. The subtraction runs before the string
                // joins, so a cap of 5 with 2 used gives "3/5".
                return shareBuyableCountMax - shareBuyableCount + "/" + shareBuyableCountMax;
            }
        }

        public bool isShowVipBonuses
        {
            get;
            set;
        }

        public bool isVipLevelMax
        {
            get
            {
                return m_user.vipLevel.GetNextLevel() == null;
            }
        }

        public int vipLevel
        {
            get
            {
                return m_user.vipLevel.GetValue();
            }
        }

        public int vipPoint
        {
            get
            {
                return m_user.vipPoint;
            }
        }

        public int nextVipPoint
        {
            get
            {
                // At the top VIP level there is no next level, so 0 is used. vipPointProgress then
                // reads, for example, "120/0".
                return isVipLevelMax ? 0 : m_user.vipLevel.GetNextLevel().minPoint;
            }
        }

        public string vipPointProgress
        {
            get
            {
                return vipPoint + "/" + nextVipPoint;
            }
        }

        public bool isBack
        {
            get;
            set;
        }

        public int categoryOpenExp {
            get
            {
                return m_panel.categoryOpenExp;
            }
        }

        public List<ViewModel> menu
        {
            get;
            private set;
        }
        
        public List<StoreCategoryGroupDef> menuCategoryGroups
        {
            get;
            private set;
        }
        
        public int gachaCategoryIndex
        {
            get
            {
                // The position of the gacha group in GetAll's order. The hide filters from the
                // constructor are not applied here, and 0 is returned both when the group comes
                // first and when it is absent.
                var indexes = Def<StoreCategoryGroupDef>.GetAll().Select((x, i) => new {x , i}).Where(v => v.x.id == GACHA_CATEGORY_ID).Select(v => v.i).ToArray();
                if (indexes.Length > 0)
                {
                    return indexes[0];
                }
                return 0;
            }
        }
        
        public GachaViewModel gacha
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The store's event tab: the event's first store building, locked with its open condition
    /// while none is open (as the event's other buildings are); OnSelectEventAnnouncement opens the
    /// event's notice.
    /// </summary>
    public class EventStoreItemViewModel : BuildingStoreItemViewModel
    {
        public Command OnSelectEventAnnouncement;

        public EventStoreItemViewModel(UserModel user, EventStoreModel eventStore, StoreBuildingDef data, Features features)
            : base(user, data, features)
        {
            // First() throws on an empty sequence, so the event store must hold at least one item.
            var first = eventStore.storeItems.First();
            if (first.quantity == 0)
            {
                Lock(first.openConditionText);
            }
        }
    }
}
