using System;
using System.Collections;
using UnityEngine;
using Core;

/// <summary>
/// The capture effect of a caught mob: shows the mob's picture where it was caught, then calls
/// back and goes away.
/// </summary>
public class AnimalCapture : MonoBehaviour {
	[SerializeField]
	private Renderer m_picture;
	[SerializeField]
	private float m_duration = 1f;

	public void Setup( Vector3 pos,Action onComplete,Texture2D tex ) {
		if( m_picture != null ) {
			m_picture.material.mainTexture = tex;
		}
		StartCoroutine( Play( onComplete ) );
	}

	IEnumerator Play( Action onComplete ) {
		yield return new WaitForSeconds( m_duration );
		onComplete.SafeInvoke();
		Destroy( gameObject );
	}
}
