/*
 * Writes formatted bound text, and optionally an outline color, to every TextMeshHelper on this
 * object. The helpers are collected once in AwakeImpl. Refresh formats the value once and updates
 * only those helpers whose text differs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
	public class MultiTextMeshHelperBinder : Binder
	{
		#region SerializeField
		[SerializeField]
		private string m_targetPath;
		[SerializeField]
		private string m_format = "{0}";
		[SerializeField]
		private string m_colorTargetPath;
		#endregion
		#region Protected variable
		protected TextMeshHelper[] m_textMeshHelpers;
		#endregion
		#region Overrides to MonoBehaviourScript
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
			yield return m_colorTargetPath;
		}

		protected override void AwakeImpl()
		{
			m_textMeshHelpers = GetComponents<TextMeshHelper>();
		}
		#endregion

		public void Set( string path, string format )
		{
			m_targetPath = path;
			m_format = format;
		}

		protected virtual string GetText()
		{
			// The default format "{0}" shows the bound value as is.
			return string.Format( m_format, GetValue( m_targetPath ) );
		}

		public override void Refresh()
		{
			if( m_textMeshHelpers != null && m_textMeshHelpers.Length > 0 )
			{
				string text = GetText();
				Color color = Color.white;
				if( !string.IsNullOrEmpty( m_colorTargetPath ) )
				{
					color = GetValue<Color>( m_colorTargetPath );
				}

				foreach( var textMeshHelper in m_textMeshHelpers )
				{
					var prevText = textMeshHelper.text;
					// The outline color is applied only together with a text change, so a color
					// change alone leaves a helper with unchanged text as it was.
					if( prevText != text )
					{
						textMeshHelper.SetText( text, string.Empty );
						textMeshHelper.outlineColor = color;
						textMeshHelper.SetColor( textMeshHelper.textMesh.color );
					}
				}
			}
		}
	}
}
