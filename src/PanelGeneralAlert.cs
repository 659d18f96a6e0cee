/*
 * Alert panel showing a message and an OK button. Awake records the baseline sizes and button
 * position; each Update then stretches the sliced background and lowers the button by however much
 * the text has grown past that baseline.
 */
using UnityEngine;
using System;
using Core;

public class PanelGeneralAlert : Panel{
	[SerializeField]private TextMesh m_message;
	public bool dontHideAutomatically{
		get;
		set;
	}
	public string message{
		set{
			TextMeshUtility.SetText(m_message,value,string.Empty);
		}
	}
	private tk2dSlicedSprite slicedBg;
	[SerializeField]private Button okButton;
	public event Action OnOk=()=>{};

	private void Ok(){
		if(!dontHideAutomatically){
			// Delays OnOk until the hide finishes.
			PanelHided+=()=>{OnOk();};
			Hide();
		}
		else{
			OnOk();
		}
	}

	private Vector2 defaultBGSize=Vector2.zero;
	private Vector2 defaultTextSize=Vector2.zero;
	private Vector3 defaultOkButtonPos=Vector3.zero;

	private void Awake(){
		slicedBg=Foreground as tk2dSlicedSprite;
		if(slicedBg!=null){
			defaultBGSize=slicedBg.dimensions;
		}
		defaultTextSize=new Vector2(m_message.renderer.bounds.size.x,m_message.renderer.bounds.size.y);
		defaultOkButtonPos=okButton.transform.localPosition;
	}

	protected override void Update(){
		base.Update();
		Vector2 addSize = new Vector2(m_message.renderer.bounds.size.x,m_message.renderer.bounds.size.y)-defaultTextSize;
		if(slicedBg!=null){
			// Max stops the background shrinking below its Awake size; text 30 units taller than
			// the baseline makes it 30 taller.
			slicedBg.dimensions=new Vector2(Mathf.Max(defaultBGSize.x,defaultBGSize.x+addSize.x),Mathf.Max(defaultBGSize.y,defaultBGSize.y+addSize.y));
		}
		// The button drops by half the growth, so 30 units taller text lowers it by 15, and Min
		// stops it rising above its Awake position.
		okButton.transform.localPosition=new Vector3(defaultOkButtonPos.x,Mathf.Min(defaultOkButtonPos.y,defaultOkButtonPos.y-addSize.y*0.5f),defaultOkButtonPos.z);
	}
}
