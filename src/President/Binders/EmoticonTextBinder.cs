/*
 * Runs the base text through EmoticonManager.ConvertEmoticonText when a text mesh exists, and
 * otherwise returns it unchanged.
 */
using UnityEngine;

namespace President.Binders
{
	public class EmoticonTextBinder : TextBinder {
		
		protected override string	GetText ()
		{
			string	val		= base.GetText();
	
			if (m_textMesh != null) {
				val	= EmoticonManager.ConvertEmoticonText(m_textMesh, val, 2f);
			}
	
			return	val;
		}
	}
}
