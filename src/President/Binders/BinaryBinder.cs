/*
 * BinaryBinder reads a boolean at a path and passes it to the abstract Apply. Subclasses turn that
 * boolean into the colour of a sprite or text, or into the placement of the transform. The check
 * variant overrides Refresh to compare an integer with a configured number instead of reading a
 * boolean.
 */
namespace President.Binders
{
	using UnityEngine;
	using System.Collections.Generic;
	
	public abstract class BinaryBinder : Binder
	{
		[SerializeField]
		protected string m_targetPath;
		
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
		
		public void Set(string path)
		{
			m_targetPath = path;
		}
		
		public override void Refresh()
		{
			// A null or missing value becomes false through GetValue<T>.
			var value = GetValue<bool>(m_targetPath);
			Apply(value);
		}
		
		protected abstract void Apply(bool value);
	}
	
	public class BinaryColorBinder : BinaryBinder
	{
		[SerializeField]
		private Color m_colorTrue;
		
		[SerializeField]
		private Color m_colorFalse;
		
		[SerializeField]
		private bool m_useAlpha = true;
		
		private tk2dBaseSprite m_sprite;
		private TextMesh m_text;
		private tk2dTextMesh m_spriteMesh;
		
		protected override void AwakeImpl()
		{
			// Each component is looked up once, and Apply skips any component that is missing.
			m_sprite = GetComponent<tk2dBaseSprite>();
			m_text = GetComponent<TextMesh>();
			m_spriteMesh = GetComponent<tk2dTextMesh>();
		}
		
		protected override void Apply(bool value)
		{
			var color = value ? m_colorTrue : m_colorFalse;
			if (m_useAlpha)
			{
				if (m_sprite) m_sprite.color = color;
				if (m_text) m_text.color = color;
				if (m_spriteMesh) m_spriteMesh.color = color;
			}
			else
			{
				// With m_useAlpha off, only RGB is replaced and each component keeps its own
				// current alpha.
				if (m_sprite) m_sprite.color = new Color(color.r, color.g, color.b, m_sprite.color.a);
				if (m_text) m_text.color = new Color(color.r, color.g, color.b, m_text.color.a);
				if (m_spriteMesh) m_spriteMesh.color = new Color(color.r, color.g, color.b, m_spriteMesh.color.a);
			}
		}
	}
	
	public class BinaryColorCheckBinder : BinaryColorBinder
	{
		[SerializeField]
		private int m_checkNum;
		
		public override void Refresh()
		{
			// With m_checkNum set to 3, a value of 3 applies the true colour and any other value,
			// including a missing one read as 0, applies the false colour.
			Apply(GetValue<int>(m_targetPath) == m_checkNum);
		}
	}
	
	public class BinaryTransformBinder : BinaryBinder
	{
		[SerializeField]
		private Transform m_transTrue;
		
		[SerializeField]
		private Transform m_transFalse;
		
		protected override void Apply(bool value)
		{
			transform.Setup(value ? m_transTrue : m_transFalse, Vector3.zero);
		}
	}
}
