/*
 * Works out which action button one mission condition shows and supplies its description, progress
 * text, achieved state and the target the button leads to (a store, a user to visit, or a
 * building). GetButtonType tests the condition's concrete type in a fixed order and falls back to
 * store checks. Each is* property re-runs GetButtonType, so every read reflects the user's current
 * buildings and the mission's progress rather than a cached value. AlreadyBought and
 * AlreadyLevelUp count work already under way, such as buildings still under construction or being
 * promoted, toward the goal. This lets the button read as bought before the condition itself
 * reports valid. The constructor only stores the mission and condition, and all user data is
 * reached through the mission's parent user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President
{
    namespace ViewModels
    {
        public class MissionConditionViewModel : ViewModel
        {
            /// <summary>
            /// Both commands start as no-ops, so invoking them before the owner assigns real
            /// handlers does nothing.
            /// </summary>
            public Command OnSelect = new Command(() => {; });
            public Command OnSelectIsBought = new Command(() => {; });


            public MissionConditionViewModel(MissionModel mission, TargetUserCondtion model, ViewModel parent)
                : base(parent)
            {
                m_mission = mission;
                m_condition = model;
            }

            MissionModel m_mission;
            TargetUserCondtion m_condition;


            /// <summary>
            /// One value per kind of button the condition row can show; NONE means no button.
            /// </summary>
            enum ButtonType
            {
                NONE,
                SHOP,
                BOUGHT,
                HINT,
                VISIT,
                BUILDING,

            }

            /// <summary>
            /// Order matters: travel, land-range and not-broken conditions win outright, and a
            /// mission hint file then overrides everything after it. For example, an unmet
            /// CreateBuildingCondition in a mission with a hint file gets HINT, not SHOP.
            /// </summary>
            private ButtonType GetButtonType()
            {
                // タウン訪問
                if (m_condition is TravelCondition) {
                    return ButtonType.VISIT;
                }
                // 土地所得
                if (m_condition is LandRangeCondition) {
                    return ButtonType.SHOP;
                }
                // 建設
                if (m_condition is HasNotBrokenCondition) {
                    return ButtonType.BUILDING;
                }

                // ヒントポップアップが優先
                if (!string.IsNullOrEmpty(m_mission.def.hintFileName)) {
                    return ButtonType.HINT;
                }

                // レベルアップはレベルアウト時はボタン無し
                if (m_condition is LevelUpBuildingCondition) {
                    // Shows BOUGHT when buildings already being promoted cover the target, and
                    // BUILDING otherwise.
                    if (AlreadyLevelUp()) {
                        return ButtonType.BOUGHT;
                    }
                    else {
                        return ButtonType.BUILDING;
                    }
                }

                // Only create or complete conditions that are not yet valid reach the store. They
                // show BOUGHT when construction under way already covers the target, and SHOP
                // otherwise.
                if (CanForwardToStore()) {
                    if (AlreadyBought()){
                        return ButtonType.BOUGHT;
                    }
                    else{
                        return ButtonType.SHOP;
                    }
                }
                return ButtonType.NONE;
            }
            /// <summary>
            /// Returns true only for a BuildingCondition that is also a create or complete
            /// condition and that is not yet valid for the user at the mission's stored progress.
            /// </summary>
            bool CanForwardToStore()
            {
                var building = m_condition as BuildingCondition;
                if (building != null) {

                    if (m_condition is CreateBuildingCondition ||
                        m_condition is CompleteBuildingCondition) {
                        if (!m_condition.IsValid(m_mission.parent.user, m_mission.GetProgress(m_condition))) {
                            return true;
                        }
                    }
                }
                return false;

            }

            /// <summary>
            /// Returns true only for level-up and complete-building conditions whose target is
            /// covered once in-progress work is added. Non-building conditions and broken-state
            /// conditions always return false.
            /// </summary>
            public bool AlreadyBought()
            {
                var buildingCondtion = m_condition as BuildingCondition;
                if (buildingCondtion == null) {
                    return false;
                }

                // 破損状態のクリアはボタンを出さない
                if (m_condition is HasBrokenCondition || m_condition is HasNotBrokenCondition) {
                    return false;
                }

                var user = m_mission.parent.user;

                if (m_condition is LevelUpBuildingCondition) {
                    var levelup = m_condition as LevelUpBuildingCondition;
                    //現在のレベルが目標値
                    int upgradeing =
                        user.buildings.promotingBuildings.GetAll().Count(
                            (x) => x.buildingId == buildingCondtion.building.id && x.level == levelup.buildingLevel - 1);

                    // Adds promotions in progress from level buildingLevel-1 to the current value.
                    // Example: target 3, current value 1, two buildings promoting from level 3 to
                    // 4 with buildingLevel 4 gives 1+2 >= 3, so true.
                    return buildingCondtion.GetCurrentValue(user) + upgradeing >= buildingCondtion.GetTargetValue();
                }
                else if (m_condition is CompleteBuildingCondition) {
                    // Buildings of this type still under construction count toward the goal as if
                    // already finished.
                    int buildingCount = user.buildings.uncompletedBuildingsCounter.Count(buildingCondtion.building);
                    // A non-incrementable condition compares the user's current value plus
                    // unfinished buildings against the target.
                    if (!buildingCondtion.incrementable) {
                        return buildingCondtion.GetCurrentValue(user) + buildingCount >= buildingCondtion.GetTargetValue();
                    }
                    //積み上げ
                    else {
                        // An incrementable condition uses the mission's stored progress for this
                        // condition id instead. Example: target 5, stored value 3, 2 under
                        // construction gives true. With no progress record, only the unfinished
                        // buildings count.
                        var progress = m_mission.progresses.FirstOrDefault(x => x.id == buildingCondtion.id);
                        if (progress == null) {
                            return buildingCondtion.GetTargetValue() <= buildingCount;
                        }
                        return progress.value + buildingCount >= buildingCondtion.GetTargetValue();
                    }

                }

                // Other building conditions never show as bought.
                return false;
            }
            /// <summary>
            /// レベル条件を現在満たしているかを探索する
            /// </summary>
            public bool AlreadyLevelUp()
            {
                var buildingCondtion = m_condition as LevelUpBuildingCondition;
                if (buildingCondtion == null) {
                    return false;
                }
                var needLevel = buildingCondtion.buildingLevel;

                var user = m_mission.parent.user;

                // Counts the user's buildings of the target definition that are currently
                // promoting and whose next level is the required level. Example: buildingLevel 4
                // counts a promoting building at level 3.
                int levelupCount =
                    user.buildings.Count(
                        (x) => (x.def == buildingCondtion.building && x.isPromoting && x.GetLevel() + 1 == needLevel));

                //現在のレベルが目標達成足りてたらいいよ
                return levelupCount >= buildingCondtion.GetTargetValue();
            }

            // 対象が購入可能かどうか
            public bool isVisit { get { return GetButtonType() == ButtonType.VISIT; } }
            /// <summary>
            /// Exactly one of these is true unless the button type is NONE.
            /// </summary>
            public bool isShop { get { return GetButtonType() == ButtonType.SHOP; } }
            public bool isBought { get { return GetButtonType() == ButtonType.BOUGHT; } }
            public bool isHint { get { return GetButtonType() == ButtonType.HINT; } }
            public bool isBuilding { get { return GetButtonType() == ButtonType.BUILDING; } }

            // 説明文
            public string description { get { return m_condition.GetDescription(); } }
            // 達成しているかどうか
            public bool achieved { get { return m_condition.IsValid(m_mission.parent.user, m_mission.GetProgress(m_condition)); } }

            // 完了状態かどうか
            public bool isCompleted { get { return m_mission != null && (m_mission.isReadyForFinish || m_mission.completed); } }

			// 進捗内容
            public string progress { get { return m_condition.GetProgressDescription(m_mission); } }

            /// <summary>
            /// Same hint file name whose presence makes GetButtonType return HINT.
            /// </summary>
            public string GetHintPanelName() { return m_mission.def.hintFileName; }

            // 達成で行くデータに飛ぶよ
            public IStoreDef GetRelatedStore()
            {
                // For building conditions this returns the first store listed for the building; it
                // is null if none exists.
                var building = m_condition as BuildingCondition;
                if (building != null) {
                    return StoreBuildingDefExtensions.GetStores(building.building).FirstOrDefault();
                }
                if (m_condition is LandRangeCondition) {
                    // The land store list is read for Session.current.user, not for the mission's
                    // parent user.
                    return StoreLandDef.GetAll(Session.current.user).FirstOrDefault();
                }
                return null;
            }

            /// <summary>
            /// Returns the user to visit only for travel conditions, and null for every other
            /// condition.
            /// </summary>
            public IUserRelationshipModel GetVisitUser()
            {
                var travelCondition = m_condition as TravelCondition;
                if (travelCondition != null) {
                    return travelCondition.user;
                }
                return null;
            }

            /// <summary>
            /// For a level-up condition, picks the user's highest-level building of the target
            /// definition, with ties broken by more current people.
            /// </summary>
            public BuildingModel GetTargetBuilding()
            {
                if (m_condition is LevelUpBuildingCondition) {
                    var cond = m_condition as LevelUpBuildingCondition;
                    var user = m_mission.parent.user;
                    var building =
                        user.buildings.Where(x => x.def == cond.building)
                            .MaxOrDefault(new BuildingLevelComparer());

                    // If the user owns none yet, looks up the first promotion whose result is the
                    // target. It then picks the user's best building whose buildingParam matches
                    // that promotion's mainBuilding.
                    if (building == null) {
                        var beforeBuilding =
                            Def<BuildingPromotionDef>.GetAll()
                                .Where(x => x.to == cond.building)
                                .Select(x => x.mainBuilding)
                                .FirstOrDefault();

                        if (beforeBuilding != null) {
                            building =
                                user.buildings.Where(x => x.buildingParam == beforeBuilding)
                                    .MaxOrDefault(new BuildingLevelComparer());
                        }
                    }
                    return building;
                }

                if (m_condition is HasNotBrokenCondition || m_condition is HasBrokenCondition) {
                    // Only HasNotBrokenCondition yields a target here; for HasBrokenCondition the
                    // cast gives null and the method returns null.
                    var condition = m_condition as HasNotBrokenCondition;
                    return condition != null ? condition.GetTarget(m_mission.parent.user) : null;
                }

                return null;
            }

            public int compatibleVersion
            {
                get
                {
                    // A DummyMissionModel carries its own compatibility version; every other
                    // mission uses the app environment's version.
                    var dummy = m_mission as DummyMissionModel;
                    return dummy == null ? App.Env.compatibilityVersion : dummy.missionCompatibleVersion;
                }
            }

            /// <summary>
            /// Orders buildings by level, then by current people. With MaxOrDefault this selects
            /// the highest level, and among equal levels the most populated.
            /// </summary>
            public class BuildingLevelComparer : IComparer<BuildingModel>
            {
                public int Compare(BuildingModel max, BuildingModel next)
                {
                    int levelCompare = max.level.CompareTo(next.level);
                    return levelCompare != 0 ? levelCompare : max.GetCurrentPeople().CompareTo(next.GetCurrentPeople());
                }
            }

        }
    }
}
