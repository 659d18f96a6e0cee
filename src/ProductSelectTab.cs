/*
 * Passes the storage item bound to this tab to the nearest parent PanelProductSelect when OnSelect
 * runs.
 */
using UnityEngine;
using President.Binders;
using President.ViewModels;

public class ProductSelectTab : MonoBehaviour {
	private void OnSelect()
	{
		BindingContext context = GetComponent<BindingContext>();
		StorageItemViewModel viewModel = context.viewModel as StorageItemViewModel;
		PanelProductSelect panel = GetComponentInParent<PanelProductSelect>();
		panel.OnSelect (viewModel.item);
	}
}
