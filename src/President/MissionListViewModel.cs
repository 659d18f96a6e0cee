/*
 * Drives the mission list screen. It builds MissionViewModels for the user's visible missions,
 * sorts them, filters them by the selected tab (normal, daily or weekly), and switches between the
 * list and a mission's detail view. SetMission wires each MissionViewModel so that selecting it,
 * choosing a condition or clearing it updates this view model, forwards to its own commands, and
 * calls SetDirty to refresh the view. visibleMissions rebuilds the list at most once per Unity
 * frame, and ViewMissions wires every item it returns, which matters because a rebuild creates
 * fresh instances. Rewards stored by OnReceive are handed out once through rewardEffect.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using President.Models;
using President.Models.Defs;

namespace President
{
    namespace ViewModels
    {
        /// <summary>
        /// 汎用ミッション
        /// </summary>
        public class MissionListViewModel : BasicViewModel
        {
            /// <summary>
            /// These commands are filled in by the owner and fired through SafeInvoke, so an unset
            /// one is skipped.
            /// </summary>
            public Command OnSelectMission;
            public Command OnSelectCondition;
            public Command OnSelectIsBought;

            public Command OnReceiveReward;

            public Command OnNormalTab;
            public Command OnDailyTab;
            public Command OnWeeklyTab;

            public System.Action<MissionModel> OnMissionClear;

            /// <summary>
            /// Copied from the chosen mission view model just before OnSelectCondition or
            /// OnSelectIsBought fires, so handlers can read it.
            /// </summary>
            public MissionConditionViewModel selectedCondition = null;

            public enum ViewCategory
            {
                NORMAL,
                DAILY,
                WEEKLY
            }
            /// <summary>
            /// When showTab is true, the hide-animation flag is also set. The constructor takes the
            /// current frame's visible list and sorts it in place; because it is the same list
            /// instance, this frame's cached list is reordered too.
            /// </summary>
            public MissionListViewModel(UserModel user, bool showTab, ViewCategory category = ViewCategory.NORMAL)
            {
                m_user = user;
                m_isShowTab = showTab;
                m_isHideAnime = showTab;
                currentViewCategory = category;
                m_allMissions = visibleMissions;
                SortMission(m_allMissions);

                OnReceiveReward = new Command(OnReceive);

                OnNormalTab += NormalTab;
                OnDailyTab += DailyTab;
                OnWeeklyTab += WeeklyTab;

                // Wires handlers on the filtered list for the starting tab.
                SetMissionList();
            }

            public int currentNormalMissionCount
            {
                get
                {
                    // A user with an empty name or no mission collection reports zero missions.
                    if (string.IsNullOrEmpty(m_user.name) || m_user.missions == null) {
                        return 0;
                    }
                    return m_user.missions.GetVisibleMissionsByType(MissionDef.DayType.NORMAL).Count();
                }
            }
            public int currentDailyMissionCount
            {
                get
                {
                    if (string.IsNullOrEmpty(m_user.name) || m_user.missions == null) {
                        return 0;
                    }
                    return m_user.missions.GetVisibleMissionsByType(MissionDef.DayType.DAILY).Count();
                }
            }
            public int currentWeeklyMissionCount
            {
                get
                {
                    if (string.IsNullOrEmpty(m_user.name) || m_user.missions == null) {
                        return 0;
                    }
                    return m_user.missions.GetVisibleMissionsByType(MissionDef.DayType.WEEKLY).Count();
                }
            }

            /// <summary>
            /// Always 0.
            /// </summary>
            public int checkCount { get { return 0; } }

            UserModel m_user = null;
            bool m_isShowTab;
            bool m_isHideAnime;
            /// <summary>
            /// Holds the Unity frame count of the last rebuild, so repeated reads in one frame
            /// reuse the same list.
            /// </summary>
            private int m_visibleMissionsFrame;

            List<MissionViewModel> m_visibleMissions = new List<MissionViewModel>();
            private List<MissionViewModel> visibleMissions
            {
                get
                {
                    if (m_visibleMissionsFrame != UnityEngine.Time.frameCount) {
                        m_visibleMissionsFrame = UnityEngine.Time.frameCount;
                        // Each rebuild creates new MissionViewModel instances, which carry none of
                        // the handlers SetMission set on earlier ones.
                        m_visibleMissions = m_user.missions.GetVisibleMissions().Select(x=> new MissionViewModel(m_user,x,this)).ToList();
                    }
					return m_visibleMissions;
                }
            }

            /// <summary>
            /// Holds the list captured in the constructor; FirstViewDetailPage appends to it and
            /// re-sorts it.
            /// </summary>
            readonly List<MissionViewModel> m_allMissions = null;

            /// <summary>
            /// Shifts the view 700 units left when the screen opened straight into a detail page.
            /// </summary>
            public Vector3 viewPosition { get { return new Vector3(isFirstViewDetail ? -700 : 0, 0, 0); } }
            /// <summary>
            /// Opens the detail of a given mission directly and hides the tabs. It wraps the
            /// mission in a new view model, opens it, fires OnSelectMission, then wires it, adds it
            /// to the captured list and re-sorts that list.
            /// </summary>
            public void FirstViewDetailPage(UserModel user, MissionModel model)
            {
                isFirstViewDetail = true;
                isShowDetail = true;
                m_isShowTab = false;
				var vm = new MissionViewModel(user, model, this);
				vm.isPush = false;
				vm.isSpeeching = true;
				selectedMission = vm;
				selectedMission.Open();
                Core.SafeInvokeExtensions.SafeInvoke(OnSelectMission);
				m_allMissions.Add(selectedMission);
				SetMission(selectedMission);
				SortMission(m_allMissions);
                SetDirty();
            }
            /// <summary>
            /// Returns to the list. The selected mission is marked pushed and no longer new, which
            /// moves it down in the sort order.
            /// </summary>
            public void OnBack()
            {
                isShowDetailAnimation = false;
                isShowListAnimation = true;
                isShowDetail = false;

                if (selectedMission != null) {
                    selectedMission.isPush = true;
                    selectedMission.isNew = false;
                }
                isFirstViewDetail = false;
                selectedMission = null;

                SetDirty();
            }
            /// <summary>
            /// Requires a selected mission. It stores that mission's rewards for the effect and
            /// fires OnMissionClear, then goes back to the list when tabs are shown or asks to
            /// close the screen when they are not.
            /// </summary>
            public void OnReceive()
            {
                m_rewardEffect = selectedMission.def.rewards;
                SetDirty();
                Core.SafeInvokeExtensions.SafeInvoke(OnMissionClear, selectedMission.model);
                if (isShowTab) {
                    OnBack();
                }
                else {
                    OnRequestClose();
                }


            }
            public List<Reward> m_rewardEffect;
            /// <summary>
            /// The value can be read once: reading it clears the stored rewards, so the reward
            /// effect plays a single time.
            /// </summary>
            public List<Reward> rewardEffect { get { var y = m_rewardEffect; m_rewardEffect = null; return y; } }

            /// <summary>
            /// Sorts, then filters by tab, with daily and weekly missions dropping expired ones.
            /// SetMission always returns true, so calling it in the filter wires every returned
            /// item without removing any.
            /// </summary>
            List<MissionViewModel> ViewMissions()
            {
                var all = visibleMissions;
                SortMission(all);
                switch (currentViewCategory) {
                    case ViewCategory.NORMAL:
                        return all.Where(x => x.def.dayType == MissionDef.DayType.NORMAL && SetMission(x)).ToList();
                    case ViewCategory.DAILY:
                        return all.Where(x => x.def.dayType == MissionDef.DayType.DAILY && !x.model.Expired && SetMission(x)).ToList();
                    case ViewCategory.WEEKLY:
                        return all.Where(x => x.def.dayType == MissionDef.DayType.WEEKLY && !x.model.Expired && SetMission(x)).ToList();
                    default:
                        return new List<MissionViewModel>();
                }
            }
            /// <summary>
            /// Each tab switch first closes any open detail before changing category.
            /// </summary>
            public void NormalTab()
            {
                OnBack();
                currentViewCategory = ViewCategory.NORMAL;
                SetDirty();
            }
            public void DailyTab()
            {
                OnBack();
                currentViewCategory = ViewCategory.DAILY;
                SetDirty();
            }
            public void WeeklyTab()
            {
                OnBack();
                currentViewCategory = ViewCategory.WEEKLY;
                SetDirty();
            }

            public bool isHideAnim { get { return m_isHideAnime; } }
            public bool isShowTab { get { return m_isShowTab; } }
            public bool isNormal { get { return currentViewCategory == ViewCategory.NORMAL; } }
            public bool isDaily { get { return currentViewCategory == ViewCategory.DAILY; } }
            public bool isWeekly { get { return currentViewCategory == ViewCategory.WEEKLY; } }
            public ViewCategory currentViewCategory { get; private set; }

            public bool isShowDetailAnimation { get; private set; }
            public bool isShowListAnimation { get; private set; }
            public bool isFirstViewDetail { get; private set; }

            /// <summary>
            /// True only while a mission is selected and ready to finish.
            /// </summary>
            public bool canReceiveReward { get { return selectedMission != null && selectedMission.isReadyForFinish; } }

            /// <summary>
            /// Rebuilt on every read, so each access re-filters, re-sorts and re-wires.
            /// </summary>
            public List<MissionViewModel> missions { get { return ViewMissions(); } }
            public MissionViewModel selectedMission { get; private set; }
            public bool isShowDetail { get; private set; }
            public string headerName { get { return GameString.GetString(Message.Common_msg.MISSION_HEADER); } }
            public int missionCount
            {
                get
                {
                    // Counts missions in the current tab that are not completed.
                    return missions.Where(x => !x.isCompleted).Select(x => 1).Sum();

                }
            }

            public int acceptMissionCount
            {
                get
                {
                    // Counts accepted missions in the current tab that are not yet completed.
                    return missions.Where(x => x.isAccepted && !x.isCompleted).Select(x => 1).Sum();
                }
            }

            #region ESTRAS!
            /// <summary>
            /// Copies the sort flags once per item so the comparer reads fixed values throughout
            /// the sort.
            /// </summary>
            class MissionSortItem
            {
                public bool isReadyForFinish;
                public bool isNew;
                public bool isAccepted;
                public bool isInProgress;
                public int id;
                public MissionViewModel source;
                public MissionSortItem(MissionViewModel model)
                {
                    isReadyForFinish = model.isReadyForFinish;
                    isNew = model.isNew;
                    isAccepted = model.isAccepted;
                    isInProgress = model.isInProgress;
                    id = model.def.id;
                    source = model;
                }
            }
            void SetMissionList()
            {
                foreach (var mission in missions) {
                    SetMission(mission);
                }
            }


            bool SetMission(MissionViewModel vm)
            {
                // Selecting a mission opens its detail with the detail animation and turns off the
                // list animation.
                vm.OnSelect = new Command(() => {
                    selectedMission = vm;
                    vm.isPush = false;
                    vm.isSpeeching = true;
                    isShowDetail = true;
                    isShowDetailAnimation = true;
                    isShowListAnimation = false;
                    
                    Core.SafeInvokeExtensions.SafeInvoke(OnSelectMission);

                    SetDirty();

                });
                vm.OnSelectCondition = new Command(() => {
                    this.selectedCondition = vm.selectedCondition;
                    Core.SafeInvokeExtensions.SafeInvoke(OnSelectCondition);
                });

                vm.OnSelectIsBought = new Command(() => {
                    this.selectedCondition = vm.selectedCondition;
                    Core.SafeInvokeExtensions.SafeInvoke(OnSelectIsBought);
                });

                // After a clear, the screen stays on the detail page with both animations off.
                vm.OnMissionClear = (x) => {
                    Core.SafeInvokeExtensions.SafeInvoke(OnMissionClear, x);
                    isFirstViewDetail = true;
                    isShowDetailAnimation = false;
                    isShowListAnimation = false;
                    SetDirty();


                };

                return true;
            }

            void SortMission(List<MissionViewModel> views)
            {
                var ids = views.Select(x => new MissionSortItem(x)).ToList();

                // Ready-to-finish missions sort first, then new ones, then unaccepted before
                // accepted, then not-in-progress before in-progress, and finally by ascending
                // definition id. Example: a ready mission with id 5 comes before a new, unready
                // mission with id 2.
                ids.Sort((x, y) =>
                {

                    if (x.isReadyForFinish != y.isReadyForFinish) {
                        return !x.isReadyForFinish ? 1
                                                   : -1;
                    }
                    if (x.isNew != y.isNew) {
                        return !x.isNew ? 1
                                        : -1;
                    }
                    if (x.isAccepted != y.isAccepted) {
                        return x.isAccepted ? 1
                                            : -1;
                    }
                    if (x.isInProgress != y.isInProgress) {
                        return x.isInProgress ? 1
                                              : -1;
                    }
                    return x.id - y.id;

                });
                // Writes the order back into the same list, so every holder of that reference sees
                // the new order.
                views.Clear();
                views.AddRange(ids.Select(x => x.source));
            }
            #endregion
        }
    }
}
