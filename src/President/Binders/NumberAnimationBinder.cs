/*
 * Counts a displayed number from one bound value to another as a progress rate moves from 0 to 1.
 * Each frame, UpdateImpl refreshes the text when the rate has changed and is not zero, and can
 * play a sound effect. Refresh writes the text to a TextMeshHelper, otherwise to a TextMesh, and
 * also to any tk2dTextMesh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
	public class NumberAnimationBinder : Binder
	{
		#region SerializeField
		[SerializeField]
		private string m_to = string.Empty;
		[SerializeField]
		private string m_from = string.Empty;
		[SerializeField]
		private string m_format = "{0}";
		[SerializeField]
		private float m_rate;
		private float m_prevRate;
		[SerializeField]
		private string m_SEFile = string.Empty;
		[SerializeField]
		private bool m_isPlayCountSE;
		#endregion
		#region Protected variable
		protected TextMesh m_textMesh;
		protected tk2dTextMesh m_tk2dTextMesh;
		protected TextMeshHelper m_textMeshHelper;
		#endregion
		#region Overrides to MonoBehaviourScript
		public override IEnumerable<string> GetTargets()
		{
			yield return m_from;
			yield return m_to;
		}
		#endregion

		protected override void AwakeImpl()
		{
			base.AwakeImpl();
			m_textMesh = GetComponent<TextMesh>();
			m_tk2dTextMesh = GetComponent<tk2dTextMesh>();
			m_textMeshHelper = GetComponent<TextMeshHelper>();
		}

		public void Set( string path, string format )
		{
			m_to = path;
			m_format = format;
		}

		protected virtual string GetText()
		{
			var from = GetValue<float>( m_from );
			var to = GetValue<long>( m_to );
			var value = Mathf.Lerp( from, (float)to, m_rate );

			// A rate of 0 gives empty text, a rate of 1 or more shows the exact target, and rates
			// in between show the interpolated float. For example, from 0, to 200 and rate 0.25
			// give 50.
			return m_rate != 0 ? ( m_rate < 1 ? string.Format( m_format, value ) : string.Format( m_format, to ) ) : string.Empty;
		}
		
		public override void Refresh()
		{
			string text = GetText();

			if( m_textMeshHelper )
			{
				var prevText = m_textMeshHelper.text;
				if( prevText != text )
				{
					m_textMeshHelper.SetText( text, string.Empty );
				}
			}
			else if( m_textMesh )
			{
				var prevText = m_textMesh.text;
				if( prevText != text )
				{
					m_textMesh.SetText( text, string.Empty );
				}
			}
			
			if( m_tk2dTextMesh )
			{
				var prevText = m_tk2dTextMesh.text;
				if( prevText != text )
				{
					m_tk2dTextMesh.SetText( text, string.Empty );
				}
			}
		}

		protected override void UpdateImpl()
		{
			// カウントアニメーション
			if( m_prevRate != m_rate && m_rate != 0 )
			{
				Refresh();

				if( m_isPlayCountSE )
				{
					SoundManager.I.PlaySE( m_SEFile );
				}
			}
			// Stored after the check, so when the rate returns to 0 the text is not refreshed and
			// keeps its last value.
			m_prevRate = m_rate;
		}
	}
}
