/*
 * Holds a tutorial instructions text asset assigned in the inspector, and exposes it both raw and
 * deserialized into Instructions.
 */
namespace President.Tutorial
{
	using UnityEngine;
	using President.Tutorial.Defs;

	public class TutorialInstructionsEditor : MonoBehaviour
	{
		
		[SerializeField]
		private TextAsset m_instructions = null;
		
		public TextAsset source
		{
			get
			{
				return m_instructions;
			}
		}
		
		/// <summary>
		/// Deserializes the asset text again on every read, so cache the result if you read it
		/// often.
		/// </summary>
		public Instructions parsedInstructions
		{
			get
			{
				return Serializer.jsonSerializer.Deserialize<Instructions> (
					m_instructions.text
				);
			}
		}
	}

}
