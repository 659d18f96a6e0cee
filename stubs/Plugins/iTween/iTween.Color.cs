// Stands in for iTween's colour tweens (ColorTo, FadeTo): they move the colour of the target's renderers' materials.
using UnityEngine;

public partial class iTween
{
	Renderer[] m_renderers;

	partial void BeginColor()
	{
		m_renderers = GetComponentsInChildren<Renderer>();
		Color c = m_renderers.Length > 0 ? m_renderers[0].material.color : Color.white;
		Color to = m_args["color"] is Color given ? given : c;
		to.r = Float(m_args["r"], to.r);
		to.g = Float(m_args["g"], to.g);
		to.b = Float(m_args["b"], to.b);
		to.a = Float(m_args["a"], Float(m_args["alpha"], to.a));
		SetEnds(c, to);
	}

	partial void ApplyColor(float e)
	{
		Color c = Color.LerpUnclamped((Color)m_from, (Color)m_to, e);
		foreach (var r in m_renderers)
			r.material.color = c;
	}
}
