/*
 * Holds one tutorial instruction set loaded as a JSON asset from the Instructions folder. The set
 * carries a language pack reference, the ordered instruction list and two optional flags. As an
 * IInstructionsProvider it reports whether game UI buttons lock, which features lock, and whether
 * the set is persistent. It always asks for cleanup afterwards and never locks the action sender.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using President.Models;
using President.Models.Defs;
using President.Tutorial.Defs;


namespace President.Tutorial {
	public class Instructions
	:	SerializableAsset<Instructions>,
		IValidatable,
		IInstructionsProvider	
	{
		[SerializableField("langPack")] private SerializableAsset<LangPack>.Ref m_langPack;
	
		[SerializableField("instructions")] private List<TutorialInstruction> m_instructions;

		/// <summary>
		/// Defaults to true when the JSON omits lockGameUI.
		/// </summary>
		[Optional] [SerializableField("lockGameUI")] private bool m_lockGameUIButtons = true;

		/// <summary>
		/// False when the field is absent from the JSON; a persistent set queues the common
		/// mission instructions once it ends.
		/// </summary>
		[Optional] [SerializableField("persistent")] private bool m_persistent;
		
		public string  langPackName
		{
			// Returns an empty string when no pack is referenced.
			get { return (m_langPack != null) ? m_langPack.name : string.Empty;	}
			
			set
			{
				// A null or empty name drops the reference, so langPackName then reads back as
				// empty.
				if (string.IsNullOrEmpty(value))
					 m_langPack = null;
				else m_langPack = new SerializableAsset<LangPack>.Ref(value);
			}
		}
		
		public   LangPack  langPack
		{
			// Needs a pack reference; unlike langPackName, this getter does not handle a missing
			// one.
			get { return  m_langPack.value; }
		}

		public List< TutorialInstruction >  instructions
		{
			get { return m_instructions; }
		}
		
		//----

		public override string  GetPath(string name)
		{
			// A set named intro resolves to Instructions/intro.json.
			return "Instructions/" + name + ".json";
		}
		
		public void  Validate()
		{
			foreach (var x in m_instructions) {
			}
		}

		//----
		
		public bool  lockGameUIButtons { get { return m_lockGameUIButtons; } set{ m_lockGameUIButtons = value; } }
		public IEnumerable< FeatureType >  lockFeatures { get { return this.GetFeatures(); } }
		public bool  cleanUpAfterInstructions { get { return true; } }
		public bool  lockActionSender { get { return false; } }
		public bool  persistent { get { return m_persistent; } }
	}
}
