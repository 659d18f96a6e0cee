/*
 * On Awake, switches every renderer under modelRoot to a particle alpha-blended shader and caches
 * those renderers. SetAlpha can then fade the label, the model tint and the optional label
 * background together.
 */
using UnityEngine;
using System.Collections.Generic;
using President;

public class LoadingRoot : MonoBehaviour {
	[SerializeField]
	TextMesh m_label;

	[SerializeField]
	tk2dBaseSprite m_labelBg;

	public TextMesh Label { get { return m_label; } }

	[SerializeField]
	GameObject modelRoot;

	List<Renderer> renderers = new List<Renderer>();

	void Awake() {
		var shader = Shader.Find("Custom/Mobile/Particles/Alpha Blended");
		foreach (var r in modelRoot.GetComponentsInChildren<Renderer>()) {
			r.material.shader = shader;
			renderers.Add(r);
		}
	}

	public void SetAlpha(float alpha) {
		var color = m_label.color;
		m_label.color = new Color(color.r, color.g, color.b, alpha);
		foreach (var r in renderers) {
			// The tint stays mid-grey and its alpha is halved, so alpha 1 gives a tint alpha of
			// 0.5.
			r.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, alpha * 0.5f));
		}
		if (m_labelBg != null) m_labelBg.color = new Color(0,0,0,0.5f * alpha);
	}
}
