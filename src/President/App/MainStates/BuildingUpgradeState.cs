/*
 * Rank-up window for one building, chosen the same way as in the level-up state: from SetUp or
 * from the last grid selection. A building without a promotion context closes the window at once.
 * Confirming does nothing while the promotion is forbidden or unaffordable; otherwise PromoteStart
 * receives the promotion's price and context, and the state returns to InGameState.
 */
using President.Models;
using President.ViewModels;
using President.Grid;

namespace President.App.MainStates
{
	/// <summary>
	/// Rank-up (promotion) window of a building: shows what the building becomes and what it costs
	/// and, when the player confirms, starts the promotion.
	/// </summary>
	public class BuildingUpgradeState : PlayingState
	{
		private BuildingModel m_build;
		private RankUpViewModel m_viewModel;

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
			if (m_build == null || m_build.promotionContext == null)
			{
				Close();
				return;
			}

			m_viewModel = new RankUpViewModel(m_build, facade.currentUser);
			m_viewModel.OnClose += Close;
			m_viewModel.OnClickUpgrade += Upgrade;
			// Info clicks carry their own def and model, and whichever ones the panel passes are
			// the ones shown.
			m_viewModel.OnClickBuildingInfo += (def, model) => gameUI.ShowBuildingInfo(def, model);
			m_basePanel = panels.Show<PanelRankUp>("RankUpPanel", m_viewModel);
		}

		public override void OnBack()
		{
			if (!ViewPanelsHide())
			{
				Close();
			}
		}

		private void Upgrade()
		{
			if (m_viewModel.forbidden || !m_viewModel.isPayableCost)
			{
				return;
			}

			var context = m_build.promotionContext;
			facade.currentUser.PromoteStart(context.promotion.price, context);
			Close();
		}

		private void Close()
		{
			if (isActiveState) Enter<InGameState>();
		}
	}
}
