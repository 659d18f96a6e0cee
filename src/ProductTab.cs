/*
 * A scrollable production entry bound to a PanelItemViewModel built from one product definition.
 * OnProduct hands that definition to ProductAction when production is allowed. Otherwise, and only
 * while the main state machine is in its Base state, it shows an insufficient-coin panel whose
 * forward and back actions both hide it. The scroll animations squash its x scale.
 */
using UnityEngine;
using President;
using President.Models;
using President.ViewModels;
using President.Models.Defs;
using President.Views;
using System;
using President.App;
using President.App.MainStates;
using Core;

public class ProductTab : Scroller.ScrollObject {
	public UIAnimationParameter Animation;

	public System.Action<BuildingProductItemDef> ProductAction;
	BuildingProductItemDef def{get;set;}
	bool canProduce = true;

	public void Init(BuildingProductItemDef def)
	{
		this.def = def;
		GetComponent<President.Binders.BindingContext> ().SetViewModel (new President.ViewModels.PanelItemViewModel(def));
	}

	private void OnProduct()
	{
		if (canProduce && ProductAction != null) {
			ProductAction (def);
		} else {
			State<Main> curState = SingletonBehaviour<Main>.Instance.GetCurrentState <Main>();
			Base baseState = curState as Base;
			if (baseState == null) {
				return;
			}
			var model = new InsufficientViewModel (PayableResult.InsufficientCoin);
			PanelInsufficient panel = null;
			// The handlers capture panel by reference, so they hide the panel assigned below even
			// though it is still null when they are created.
			model.OnForward += () =>  {
				baseState.panels.Hide (panel);
			};
			model.OnBack += () => { 
				baseState.panels.Hide(panel);
			};

			panel = SingletonBehaviour<PanelManager>.Instance.Show<PanelInsufficient> (
				"InsufficientPanel",  model);
			TextMeshUtility.SetText (panel.title, GameString.GetString (Message.Common_msg.CONFIRM_COIN));
			panel.SetButton (PayableResult.InsufficientCoin);
			
			// Registered with the Base state's panel set, the same set the handlers hide it
			// through.
			baseState.panels.Manage (panel);
		}
	}

	private string GetTimeString(int seconds)
	{
		TimeSpan ttime = new TimeSpan(0,0,seconds);
		// Unpadded minutes and seconds with hours dropped, e.g. 125 s gives "2 : 5" and 3725 s
		// also gives "2 : 5".
		return ttime.Minutes+" : "+ttime.Seconds;
	}

	public override void ScrollStart(){
		iTween.ValueTo(gameObject,iTween.Hash("from", Mathf.PI / 2,"to", Mathf.PI / 3,"time",0.5,"easeType" ,iTween.EaseType.easeOutBack,"onUpdate","ScrollStartValueTo"));
	}
	public void ScrollStartValueTo(float value){
		Vector3 s = transform.localScale;
		// The x scale follows the sine of the tweened angle, from 1 down to about 0.87.
		s.x = Mathf.Sin(value);
		transform.localScale = s;
	}
	
	public override void ScrollFinish(){
		iTween.Stop(gameObject);
		iTween.ScaleTo(gameObject,iTween.Hash("x",1,"time",0.7));
	}

	public override void Scrolling(){
	}

	void Start () {
	}
}
