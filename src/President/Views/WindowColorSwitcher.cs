/*
 * Sets the global GUI tint, monochrome amount and button visibility shader values just before the
 * camera it sits on renders, and puts back neutral defaults right after. As a result, only that
 * camera's pass sees the custom values. The MONO_ON keyword is turned on only when mono is above
 * zero. On quit the same reset runs again.
 */
using UnityEngine;

namespace President.Views
{

	public class WindowColorSwitcher : MonoBehaviour
	{
		[SerializeField] private Color m_color;
		[SerializeField, Range(0f, 1f)] private float m_mono;
		[SerializeField, Range(0f, 1f)] private float m_buttonVisibility = 1f;

		public Color color { get { return m_color; } set { m_color = value; } }
		public float mono { get { return m_mono; } set { m_mono = value; } }
		public float buttonVisibility { get { return m_buttonVisibility; } set { m_buttonVisibility = value; } }


		public void Set(Color color, float mono, float buttonVisibility)
		{
			this.color = color;
			this.mono = mono;
			this.buttonVisibility = buttonVisibility;
		}

		void OnPreRender()
		{
			Shader.SetGlobalColor("_PresidentGUIColor", m_color);
			Shader.SetGlobalFloat("_PresidentGUIMono", m_mono);
			Shader.SetGlobalFloat("_PresidentButtonVisibility", m_buttonVisibility);
			if (m_mono > 0f)
				Shader.EnableKeyword("MONO_ON");
			else
				Shader.DisableKeyword("MONO_ON");
		}
		void OnPostRender()
		{
			// Neutral values are white, no mono and full button visibility, so other cameras draw
			// unchanged.
			Shader.SetGlobalColor("_PresidentGUIColor", Color.white);
			Shader.SetGlobalFloat("_PresidentGUIMono", 0f);
			Shader.SetGlobalFloat("_PresidentButtonVisibility", 1f);
			Shader.DisableKeyword("MONO_ON");
		}
		void OnApplicationQuit()
		{
			this.OnPostRender();
		}
	}

}
