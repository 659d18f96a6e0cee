/*
 * Log window whose Close first tells the binder to close while the window is active in the
 * hierarchy. Initialize clears the binder, binds the view model, loads the initial logs and marks
 * the view model dirty.
 */
using UnityEngine;

using President.ViewModels;

public class MultiPlayLogWindow : UIObject {

	[SerializeField] MultiPlayLogWindowBinder binder;

	public override void Close(bool immediate = false) {
		if(gameObject.activeInHierarchy){
			binder.CloseWindow();
		}
		base.Close(immediate);
	}

	public void Initialize( ViewModel vm ){
		binder.Clear();
		GetComponent<President.Binders.BindingContext>().SetViewModel(vm);
		binder.SetInitialLogs();
		vm.SetDirty();
	}
}
