/*
 * Formats the DateTime at the target path, converted to local time when localTime is set, and
 * writes it to a Unity TextMesh and a tk2dTextMesh on this object. Both are cached in AwakeImpl,
 * and either may be missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace President.Binders
{
	public class DateTimeBinder : Binder {
	
		[SerializeField]
		private string m_targetPath;
	
		[SerializeField]
		private bool localTime = false;
	
		private TextMesh m_textMesh;
		private tk2dTextMesh m_tk2dTextMesh;
	
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
	
		protected override void AwakeImpl()
		{
			m_textMesh = GetComponent<TextMesh>();
			m_tk2dTextMesh = GetComponent<tk2dTextMesh>();
		}
	
		public override void Refresh()
		{
			object o = GetValue(m_targetPath);
			// A null value leaves the existing text untouched.
			if (o == null) {
				return;
			}
			var dateTime = (DateTime)o;
			if (localTime) dateTime = dateTime.ToLocalTime();
			string txt = LanguageHelper.FormatDateTime(dateTime);
	
			if (m_textMesh) {
				var text = m_textMesh.text;
				// Skips SetText when the text already matches.
				if (text != txt) {
					TextMeshUtility.SetText(m_textMesh, txt, string.Empty);
				}
			}
	
			if (m_tk2dTextMesh) {
				var text = m_tk2dTextMesh.text;
				if (text != txt) {
					TextMeshUtility.SetText(m_tk2dTextMesh, txt, string.Empty);
				}
			}
		}
	}
}
