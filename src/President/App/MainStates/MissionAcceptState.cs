/*
 * Opens the mission list when entered: the GUI layer is pushed at once, and building the panel is
 * deferred through InvokeAfterSeconds with zero delay. The view model's back, close and selection
 * events go to inherited handlers, and it opens on the detail page of m_mission. Leaving pops the
 * layer before the base leave runs.
 */
using President.Models;
using President.Grid;
using UnityEngine;

namespace President.App.MainStates
{
	public class MissionAcceptState : MissionState
	{
		protected override void EnterImpl()
		{
			SingletonBehaviour<LayerManager>.Instance.Push<LayerManager.GUI>();
			UnityUtils.InvokeAfterSeconds(this, 0.0f, OpenPanel);
		}

		private void OpenPanel()
		{
			m_viewModel = new ViewModels.MissionListViewModel(SingletonBehaviour<GridFacade>.Instance.currentUser, false, ViewModels.MissionListViewModel.ViewCategory.NORMAL);
			m_viewModel.OnRequestBack += Close;
			m_viewModel.OnRequestClose += Close;
			m_viewModel.OnSelectMission += OnSelectMission;
			m_viewModel.OnSelectCondition += OnSelectCondition;
			m_viewModel.OnSelectIsBought += OnSelectConditionIsBounght;
			m_viewModel.OnMissionClear = OnMissionClear;
			m_viewModel.FirstViewDetailPage(currentUser, m_mission);
			m_panel = panels.Show<PanelMission>("MissionPanel", m_viewModel);
		}

		protected override void LeaveImpl()
		{
            SingletonBehaviour<LayerManager>.Instance.Pop();
			base.LeaveImpl();
		}
	}
}
