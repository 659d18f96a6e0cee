/*
 * Exposes the chat templates of either the multi or the social chat definition to a view.
 * template0 to template5 return the entry at a fixed index, or an empty string when the definition
 * holds fewer. actives fills a reused 32-slot flag array that marks which slots have a template.
 */
using System.Linq;

namespace President.ViewModels
{
	public class ChatTemplateViewModel : BasicViewModel
	{
		private Def<Models.Defs.ChatDef>.Ref m_chat;
		/// <summary>
		/// Fixed at 32 slots and reused on every read, so templates past the 32nd get no flag.
		/// </summary>
		bool[] m_actives = new bool[32];

		public ChatTemplateViewModel(bool isMulti)
		{
			m_chat = isMulti ? Models.Defs.ChatDef.multi : Models.Defs.ChatDef.social;
		}

		public Models.Defs.ChatDef template
		{
			get { return m_chat.Value; }
		}

		public string[] templates
		{
			get { return m_chat.Value.templates.Select(x=>(string)x).ToArray(); }
		}

		public bool[] actives
		{
			get
			{
				// Refilled on each read so the flags follow the definition's current template
				// count.
				var tempates = m_chat.Value.templates;
				for (int i = 0; i < m_actives.Length; ++i)
				{
					// With 5 templates, slots 0 to 4 become true and slots 5 to 31 false.
					m_actives[i] = i < tempates.Length;
				}
				return m_actives;
			}
		}

		public string template0
		{
			get { return GetTemplate(0); }
		}
		public string template1
		{
			get { return GetTemplate(1); }
		}
		public string template2
		{
			get { return GetTemplate(2); }
		}
		public string template3
		{
			get { return GetTemplate(3); }
		}
		public string template4
		{
			get { return GetTemplate(4); }
		}
		public string template5
		{
			get { return GetTemplate(5); }
		}

		public int GetNumTemplates()
		{
			return m_chat.Value.templates.Length;
		}

		private string GetTemplate(int num)
		{
			var chat = m_chat.Value;
			// This bounds check is why missing slots yield an empty string instead of an index
			// error.
			if(chat.templates.Length > num)
			{
				return chat.templates[num].Value;
			}
			return string.Empty;
		}
	}
}
