/*
 * Shows a floating "+value m" label over a grid object. The object's position is projected to
 * screen space through the grid camera and back to world space through the GUI camera. The normal
 * or critical variant is then shown, and the effect destroys itself two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Grid;
using Core;

public class MiningEffect : MonoBehaviour {
	[SerializeField]
	protected List<tk2dTextMesh>	m_texts;
	[SerializeField]
	protected GameObject			m_normal;
	[SerializeField]
	protected GameObject			m_critical;

	public void ShowEffect(int value, bool isCritical, Transform tran)
	{
		var screen = GridCamera.Instance.camera.WorldToScreenPoint(tran.position);
		screen.z = 0.0f;
		
		// エフェクトのposition調整
		this.transform.position = GameUI.Instance.GUICamera.camera.ScreenToWorldPoint(screen);
		foreach (var text in m_texts) {
			text.SetText(string.Format("+{0}m", value));
		}
		m_normal.SetActive(!isCritical);
		m_critical.SetActive(isCritical);
		StartCoroutine(Shot(value, tran));
	}

	private IEnumerator Shot(int value, Transform tran)
	{
		Object.Destroy(gameObject, 2.0f);
		yield break;
	}
}
