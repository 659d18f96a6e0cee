/*
 * Runs the storage panel. On entry it builds a view model for the login user, shows and binds the
 * storage panel, and wires each view model event to a handler that sells, converts, places or uses
 * stored things, or opens an expand dialog. Plot, Use and Close each hide the panel and return to
 * InGameState; Setup is called before entry to pick whether building storage opens first.
 */
using System;
using Core;
using President.Models;
using President.ViewModels;
using President.ViewModels.PanelStorage;
using President.Views;
using UnityEngine;

namespace President.App.MainStates
{
	// ストレージパネルのstateクラス
	public class StorageState : PlayingState
	{
		private BasicPanel m_panel = null;
		private PanelStorageViewModel m_model = null;

		private BasicPanel m_buildingConvertPanel = null;

		/// <summary>
		/// Passed to the view model at entry; defaults to false when Setup is called without an
		/// argument.
		/// </summary>
		private bool m_OpenBuildingStorage;

		public StorageState()
		{
		}

		public void Setup(bool openBuildingStorage = false){
			m_OpenBuildingStorage = openBuildingStorage;
		}

		protected override void EnterImpl()
		{
			m_model = new PanelStorageViewModel(facade.loginUser, m_OpenBuildingStorage);
			// Assigned to both fields so the inherited handling of m_basePanel and panels.Manage
			// act on the same panel.
			m_basePanel = m_panel = GameUI.Instance.ShowStorage();
			m_panel.GetComponent<President.Binders.BindingContext>().SetViewModel(m_model);

			m_model.OnRequestClose += Close;
			m_model.OnStoragePlot  += Plot;
			m_model.OnItemUse      += Use;
			m_model.OnSellBuilding += SellBuilding;
			m_model.OnSellItem     += SellItem;
			m_model.OnConvertBuilding += ShowBuildingConvertPanel;
			m_model.OnExpandBuildingStorage += () => GameUI.Instance.ShowExpandBuildingStorage();
			m_model.OnExpandItemStorage += () => GameUI.Instance.ShowExpandItemStorage();
			m_model.OnExpandAttackerStorage += () => GameUI.Instance.ShowExpandAttackerStorage();
			m_model.OnRectStore += () => Enter<RectStoreSelectState>();
			panels.Manage(m_basePanel);
		}

		public override void OnBack()
		{
			// Back first hides any view panels; the storage closes only when there was none to
			// hide.
			if (ViewPanelsHide() == false) {
				Close();
			}
		}
		
		private void SellItem(ItemModel obj, int num)
		{
			SellItemActionExtensions.SellItem(facade.loginUser, obj, num);
		}

		private void SellBuilding(StorageBuildingModel obj, int num)
		{
			// Unsellable buildings show an alert instead of being sold.
			if(obj.building.building.type.sellable)
			{
				StorageBuildingSellExtensions.Sell(facade.loginUser, obj, num);
			}
			else
			{
				gameUI.ShowAlertDialog("うれません",() => {});
			}
		}

		/// <summary>
		/// Conversion is also limited to sellable buildings. After a conversion the selection is
		/// cleared and the convert panel is hidden, while the storage panel stays open.
		/// </summary>
		private void ShowBuildingConvertPanel(StorageBuildingModel obj)
		{
			if(obj.building.building.type.sellable)
			{
				var viewModel = new BuildingConvertViewModel(obj, facade.loginUser);
				m_buildingConvertPanel = SingletonBehaviour<PanelManager>.Instance.Show<PanelBuildingConvert>("BuildingConvertPanel", viewModel);
				viewModel.OnConvert += (m, c, l) =>
				{
					StorageBuildingConvertExtensions.Convert(facade.loginUser, m, c, l );
					m_model.selectedItem = null;
					m_buildingConvertPanel.Hide();
				};
			}
			else
			{
				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.NOT_CONVERTABLE_BUILDING_ALERT), () => {});
			}
		}

		/// <summary>
		/// Closes the storage first, then starts moving the stored building onto the map from
		/// Vector2.zero.
		/// </summary>
		protected void Plot(StorageBuildingModel model)
		{
			Close();
			facade.StartMoveFromStorage(model.def, () => {}, false, Vector2.zero);
		}

		/// <summary>
		/// Closes the storage, then selects the capsule for the item's id.
		/// </summary>
		protected void Use(ItemModel model)
		{
			Close();
			SocialCapsuleExtensions.SelectCapsule(facade.loginUser, model.item.id);
		}

		protected void Close()
		{
			m_panel.Hide();
			Enter<InGameState>();
		}
	}
}
