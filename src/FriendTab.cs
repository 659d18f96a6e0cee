/*
 * On each enable, slides the first child sprite in from 100 units right over 0.2 seconds. SetModel
 * parents an object under the model root with unit scale and zero offset.
 */
using President.Models;
using UnityEngine;

public class FriendTab : MonoBehaviour {

	[SerializeField]	private	Transform	m_modelRoot;

	void SetModel( GameObject v ){
		v.transform.parent = m_modelRoot;
		v.transform.localScale = Vector3.one;
		v.transform.localPosition = Vector3.zero;
	}

	private void OnEnable(){
		var root = GetComponentInChildren<tk2dBaseSprite>();
		root.transform.localPosition = new Vector3( 100 , 0 , 0 );
		iTween.MoveTo( root.gameObject , iTween.Hash( "position" , Vector3.zero , "time" , 0.2f , "easetype" , iTween.EaseType.linear , "islocal" , true ));
	}
}
