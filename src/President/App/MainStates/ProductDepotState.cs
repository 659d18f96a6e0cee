/*
 * Shows the storage panel for the current user and goes back to InGameState when it is closed or
 * an item is used, which first opens the product-use UI.
 */
namespace President.App.MainStates
{
	using President;
	using President.Models;
	using President.Models.Defs;
	using President.ViewModels;

	public class ProductDepotState : InGameState
	{

		public ProductDepotState()
		{
		}

		protected override void EnterImpl()
		{
			var vm = new StorageViewModel(facade.currentUser);
			vm.OnRequestClose += Close;
			// Only StorageItemViewModel entries carry OnUseItem; other entries get no handler.
			foreach (var item in vm.items) {
				if (item is StorageItemViewModel) {
					var model = item as StorageItemViewModel;
					model.OnUseItem += OnUse;
				}
			}
			m_basePanel = panels.Show<PanelStorageItem>("ProductDepotPanel", vm);
		}

		public override void OnBack()
		{
			if (!ViewPanelsHide()) {
				Close();
			}
		}

		private void OnUse(ItemModel item)
		{
			GameUI.Instance.ShowProductUse(item);
			Close();
		}

		private void Close()
		{
			Enter<InGameState>();
		}
	}
}
