/*
 * Scrolls the shared material's main texture offset every frame by per-axis speeds. Each offset is
 * wrapped back by one once it passes 1.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour
{
	private float m_OfsU;
	private float m_OfsV;
	public float m_SpdU;
	public float m_SpdV;

	void Update()
	{
		m_OfsU += m_SpdU * Time.deltaTime;
		if( m_OfsU > 1.0f )
			m_OfsU--;
		m_OfsV += m_SpdV * Time.deltaTime;
		if( m_OfsV > 1.0f )
			m_OfsV--;

		// The offsets keep advancing even when no renderer or material is present; only the write
		// is skipped.
		if (gameObject.renderer == null || gameObject.renderer.sharedMaterial == null)
			return;

		// Writing to sharedMaterial changes the offset for every renderer that uses this material.
		renderer.sharedMaterial.mainTextureOffset = new Vector2( m_OfsU, m_OfsV );
	}
}
