/*
 * Binds three UI binding contexts, for supply, event panel and progress. Initialize sets all three
 * from the sub view models of one PvPEventInfoViewModel. Each setter replaces only its own
 * context's view model.
 */
using UnityEngine;
using President.ViewModels;
using President.Binders;

public class PvPEventInfoHeader : MonoBehaviour {
	
	[SerializeField]
	BindingContext supplyContext;
	[SerializeField]
	BindingContext eventPanelContext;
	[SerializeField]
	BindingContext progressPanelContext;

	public void Initialize(PvPEventInfoViewModel vm){
		supplyContext.SetViewModel(vm.pvpSupplyInfo);
		eventPanelContext.SetViewModel(vm.eventPanelInfo);
		progressPanelContext.SetViewModel (vm.pvpProgressInfo);
	}
	public void SetSupplyViewModel(PvPSupplyInfoViewModel vm){
		supplyContext.SetViewModel(vm);
	}
	public void SetEventPanelViewModel(PvPEventPanelInfoViewModel vm){
		eventPanelContext.SetViewModel(vm);
	}
	public void SetProgressPanelViewModel(PvPProgressInfoViewModel vm){
		progressPanelContext.SetViewModel(vm);
	}
}
