/*
 * Builds an ExchageViewModel from purchase data and binds it to this object's BindingContext, and
 * plays the tab animation on TabRoot when the object starts.
 */
using UnityEngine;
using President;
using President.Models;

public class ExchangeTab : MonoBehaviour {

	[SerializeField]	protected	UIAnimationParameter	Animation;
	[SerializeField]	protected	GameObject				TabRoot;

	public	ExchageViewModel	m_model;

	public void Initialize( PurchaseModel data ){
		m_model = new ExchageViewModel( data );
		gameObject.GetComponent<President.Binders.BindingContext>().SetViewModel(m_model);
	}

	protected void Start() {
		Animation.Play( TabRoot , 0 , false , false , null );
	}
}
