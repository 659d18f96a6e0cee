/*
 * Tweener that moves this object in world space from where it stands at play start to the
 * transform registered under m_tag.
 */
using UnityEngine;
using President;
using President.Tweening;

public class MarkedTransformTweener : Tweener
{
	[SerializeField]	private	string		m_tag;				//移動目標

	private	Vector3	m_initialPosition = Vector3.zero;		//移動初期地点
	private	Vector3	m_targetPosition = Vector3.zero;		//移動目標地点

	//スタート
	protected override void OnStartPlay(){
		var target = TransformMarker.Retrieve(m_tag);
		m_initialPosition = transform.position;
		// The target is read once at start, so later moves of the marker are not followed.
		m_targetPosition = target.transform.position;
	}

	//Val値更新
	protected override void Apply(float val01)
	{
		// Linear blend: val01 0.25 gives three quarters of the start plus a quarter of the target.
		var position = m_initialPosition * (1f - val01) + m_targetPosition * val01;
		transform.position  = position;
	}
}
