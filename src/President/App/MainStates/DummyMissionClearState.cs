/*
 * Opens the mission list as a GUI layer on entry, using fields and handlers that MissionState
 * provides. The layer is pushed at once, but the panel is created through a zero-second delayed
 * call rather than inside EnterImpl. Back and close requests both call Close. When a mission is
 * already set, the list opens on that mission's detail page.
 */
using President.Grid;
using President.Models;
using President.ViewModels;
using UnityEngine;

namespace President.App.MainStates
{
    public class DummyMissionClearState : MissionState
    {
        protected override void EnterImpl()
        {
            SingletonBehaviour<LayerManager>.Instance.Push<LayerManager.GUI>();

            UnityUtils.InvokeAfterSeconds(this, 0f, () => OpenPanel());
        }

        void OpenPanel()
        {
            m_viewModel = new MissionListViewModel(
                    SingletonBehaviour<GridFacade>.Instance.currentUser,
                    true,
                    MissionListViewModel.ViewCategory.NORMAL);
            m_viewModel.OnRequestBack += Close;
            m_viewModel.OnRequestClose += Close;
            m_viewModel.OnSelectMission += OnSelectMission;
            m_viewModel.OnSelectCondition += OnSelectCondition;
			m_viewModel.OnSelectIsBought += OnSelectConditionIsBounght;
            if (m_mission != null)
            {
                m_viewModel.FirstViewDetailPage(currentUser, m_mission);
            }
            m_panel = panels.Show<PanelMission>("MissionPanel", m_viewModel);
        }
    }
}
