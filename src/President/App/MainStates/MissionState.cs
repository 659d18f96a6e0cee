/*
 * Shows the mission list panel and sends what the player taps on it to other states. Setup can
 * store a mission before entry, and EnterImpl then opens the view model straight on that mission's
 * detail page. A tapped condition is handled by its kind: visiting a friend, opening the shop for
 * a related item, showing a hint panel, or moving the camera to a building before returning to the
 * game. Closing, backing out and the building path all end in InGameState. Clearing a mission
 * finishes it for the current user, requests a new one and removes mission mobs.
 */
using System;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.ViewModels;
using President.Views;
using UnityEngine;

namespace President.App.MainStates
{
    public class MissionState : PlayingState
    {
        protected PanelMission m_panel;
        protected MissionModel m_mission;
        protected MissionListViewModel m_viewModel;

        public MissionState()
        {
        }

        /// <summary>
        /// Stores the mission whose detail page should open first. It must be called before the
        /// state is entered, because EnterImpl reads it once. If Setup is never called, m_mission
        /// stays null and the list opens normally.
        /// </summary>
        public void Setup(MissionModel mission)
        {
            m_mission = mission;
        }

        protected override void EnterImpl()
        {
            m_viewModel = new MissionListViewModel(GridFacade.Instance.currentUser, true, MissionListViewModel.ViewCategory.NORMAL);
            m_viewModel.OnRequestBack += () => Close();
            m_viewModel.OnRequestClose += () => Close();
            m_viewModel.OnSelectMission += OnSelectMission;
            m_viewModel.OnSelectCondition += OnSelectCondition;
            m_viewModel.OnSelectIsBought += OnSelectConditionIsBounght;
            // This is assigned with = rather than +=, so it replaces any handler already set on
            // the view model.
            m_viewModel.OnMissionClear = OnMissionClear;
            // The detail page is chosen before the panel is shown, so the panel opens on that
            // page.
            if (m_mission != null)
            {
                m_viewModel.FirstViewDetailPage(currentUser, m_mission);
            }
            m_panel = panels.Show<PanelMission>("MissionPanel", m_viewModel);
        }

        protected void OnSelectMission()
        {
            var m = m_viewModel.selectedMission.model;
            // Only a mission that has not started is accepted; tapping a started mission does
            // nothing here.
            if (!m.started) m_viewModel.selectedMission.OnAccept ();
        }

        protected void OnSelectCondition()
        {
            var condition = m_viewModel.selectedCondition;
            if (condition.isVisit)
            {
                // When the friend's version is not compatible, an update panel is shown with an
                // empty callback and the state does not change.
                if (!VersionContext.IsCompatibleWith(condition.compatibleVersion))
                {
                    ShowUpdateRequiredPanel(() => {});
                }
                else
                {
                    Enter<VisitFriendConnectionState>(s => s.SetUserModel(condition.GetVisitUser()));
                }
            }
            else if (condition.isShop)
            {
                var storeItem = condition.GetRelatedStore ();
                if (storeItem != null)
                {
                    Enter<ShopState>(s => s.Setup(storeItem));
                }
                else
                {
                    logger.Error("Store Item not found {0}", condition.description);
                }
            }
            else if (condition.isHint)
            {
                // A hint panel name can carry a step after '#'. For example, "HelpTutorialMove#1"
                // gives panel "HelpTutorialMove" and step 1, and a name without '#' is shown as
                // is. The part after '#' must parse as an integer, or int.Parse throws.
                string[] ids = condition.GetHintPanelName().Split('#');
                if (ids.Length > 1)
                {
                    int helpStep = int.Parse(ids[1]);
                    // Only step 1 of HelpTutorialMove is remapped: it stays 1 when IsBillCompany
                    // is true and becomes 8 otherwise.
                    if(ids[0] == "HelpTutorialMove" && helpStep == 1)
                    {
                        //会社によってステップが変わる
                        helpStep = Session.current.user.IsBillCompany() ? 1 : 8;
                    }
                    SingletonBehaviour<PanelManager>.Instance.Show<Panel>(ids[0], new HelpPanelViewModel(helpStep));
                }
                else
                {
                    SingletonBehaviour<PanelManager>.Instance.Show<Panel>(condition.GetHintPanelName());
                }
            }
            else if (condition.isBuilding)
            {
                var building = condition.GetTargetBuilding();
                if (building != null)
                {
                    var gridCamera = SingletonBehaviour<GridCamera>.Instance;
                    var bd = SingletonBehaviour<GridFacade>.Instance.Retrieve(building);
                    gridCamera.MoveAndSelectBuilding(bd, 1f, President.Tweening.Methods.easeInOutQuad);
                }
                // InGameState is entered whether or not a target building was found; the camera
                // only moves when one exists.
                Enter<InGameState>();
            }
        }

        /// <summary>
        /// Asks for confirmation first, and OK then runs the same handling as a normal condition
        /// tap.
        /// </summary>
        protected void OnSelectConditionIsBounght()
        {
            var message = GameString.GetString(Message.Common_msg.MISSION_BOUGHT_BUILDING_ALERT);
            SingletonBehaviour<PanelManager>.Instance.Show<PanelGeneralConfirm>("GeneralConfirmPanel", p =>
            {
                p.message = message;
                p.OnOk += OnSelectCondition;
            });
        }

        protected void OnMissionClear(MissionModel model)
        {
            // The mission is finished before a new one is requested and before the mission mobs
            // are cleared.
            Core.FinishMissionExtensions.FinishMission(currentUser, model);
            //新しいミッションを取得
            currentUser.missions.CallNewMission();
            Singleton<MobController>.Instance.RemoveAllMissionMob();
        }

        protected void Close()
        {
            Enter<InGameState>();
        }

        public override void OnBack()
        {
            Enter<InGameState>();
        }
    }
}
