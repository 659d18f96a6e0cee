/*
 * Level-up window for one building. The building comes from SetUp or, failing that, from the last
 * building selected on the grid; with neither, the state returns to InGameState at once.
 * Confirming starts the level-up at the next level's price, but only when the view model reports
 * the cost as payable.
 */
using President.Models;
using President.Models.Defs;
using President.ViewModels;
using President.Grid;

namespace President.App.MainStates
{
	/// <summary>
	/// Level-up window of the selected building: shows the cost of the next level and, when the
	/// player confirms, starts the level-up.
	/// </summary>
	public class BuildingLevelUpState : PlayingState
	{
		private BuildingModel m_build;
		private LevelUpViewModel m_viewModel;

		public void SetUp(BuildingModel build)
		{
			m_build = build;
		}

		protected override void EnterImpl()
		{
			if (m_build == null && GridInput.Instance.lastSelectedBuilding != null)
			{
				m_build = GridInput.Instance.lastSelectedBuilding.buildingModel;
			}
			if (m_build == null)
			{
				Close();
				return;
			}

			m_viewModel = new LevelUpViewModel(m_build, facade.currentUser);
			m_viewModel.OnClose += Close;
			m_viewModel.OnClickUpgrade += LevelUp;
			m_viewModel.OnClickInfo += () => gameUI.ShowBuildingInfo(m_build.def, m_build);
			m_basePanel = panels.Show<PanelBuildingLevelUp>("BuildingLevelUpPanel", m_viewModel);
		}

		public override void OnBack()
		{
			// The back button first hides open view panels, and closes the window only when
			// ViewPanelsHide returns false.
			if (!ViewPanelsHide())
			{
				Close();
			}
		}

		private void LevelUp()
		{
			if (!m_viewModel.isPayableCost)
			{
				return;
			}

			facade.currentUser.LevelUpStart(BuildingParameterDef.GetNext(m_build.buildingParam).levelUpPrice, m_build);
			Close();
		}

		private void Close()
		{
			// isActiveState keeps a late callback from leaving a state that has already been
			// replaced.
			if (isActiveState) Enter<InGameState>();
		}
	}
}
