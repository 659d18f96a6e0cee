/*
 * Shows a tip's title and text, picking a random tip definition when none is given, and turns the
 * definition's markers into display characters.
 */
using System;
using UnityEngine;

using President;
using President.ViewModels;
using Message;

using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	public class TipsViewModel : ViewModel
	{
		TipDef m_def;

		public TipsViewModel(TipDef setDef)
		{
			m_def = setDef;
			// No handler can be subscribed yet, so this only bumps the version.
			SetDirty();
		}

		public TipsViewModel()
			: this(TipDef.GetRandom())
		{}

	    public string title
	    {
	        get
	        {
				if (def == null)
				{
					return string.Empty;
				}
				if (def.title == null)
				{
					return string.Empty;
				}

	            // Example: "A<BR>B<CM>C" becomes "A", a newline, then "B,C".
	            return def.title.Replace("<BR>","\n").Replace("<CM>",",");
	        }
	    }

	    public string message
	    {
	        get
	        {
				if (def == null)
				{
					return string.Empty;
				}
				if (def.description == null)
				{
					return string.Empty;
				}

	            return def.description.Replace("<BR>","\n").Replace("<CM>",",");
	        }
	    }

		public TipDef def
		{
			get
			{
				return m_def;
			}
		}
	}
}
