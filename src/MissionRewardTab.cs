/*
 * Write-only Data property that binds a mission reward view model here.
 */
using UnityEngine;
using President.ViewModels;

public class MissionRewardTab : MonoBehaviour {

	public MissionRewardViewModel Data
	{
		set{
			GetComponent<President.Binders.BindingContext>().SetViewModel( value );
		}
	}
}
