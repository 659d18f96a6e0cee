/*
 * On select, passes the bound UserViewModel's model to the nearest parent PanelFriendSelect's
 * OnSelect.
 */
using UnityEngine;
using President.ViewModels;

public class FriendSelectTab : MonoBehaviour {

	private void OnSelect(){
		var vm = GetComponent<President.Binders.BindingContext>().viewModel as UserViewModel;

		PanelFriendSelect panelSelect = GetComponentInParent<PanelFriendSelect>();
		panelSelect.OnSelect.Invoke( vm.model );
	}
}
