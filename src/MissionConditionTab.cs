/*
 * Binds a mission condition view model to this object's BindingContext.
 */
using UnityEngine;
using President.ViewModels;

public class MissionConditionTab : MonoBehaviour {

	public void SetData( MissionConditionViewModel data ){
		GetComponent<President.Binders.BindingContext>().SetViewModel( data );
	}
}
