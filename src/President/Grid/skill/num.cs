using UnityEngine;

namespace President.Grid.skill
{
	/// <summary>
	/// The number a skill effect shows: an amount taken ("-") or given ("+").
	/// </summary>
	public class num : MonoBehaviour
	{
		[SerializeField]
		private tk2dTextMesh m_text;

		public void setMinus(string value)
		{
			m_text.text = "-" + value;
		}

		public void setPlus(string value)
		{
			m_text.text = "+" + value;
		}
	}
}
