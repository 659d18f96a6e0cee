/*
 * Floating damage text. OnUpdateErase takes a 0 to 1 rate and fades the text out.
 */
using UnityEngine;

namespace President.Grid
{
	public class TroubleDamageFont : MonoBehaviour
	{
		TextMeshHelper textMeshHelper;

		void Awake()
		{
			textMeshHelper = GetComponent<TextMeshHelper>();
		}

		public void SetText(string text)
		{
			textMeshHelper.SetText(text, string.Empty);
		}

		void OnUpdateErase(float rate)
		{
			// At rate 0.5, the outline is mid grey at half alpha, and the fill is white at half
			// alpha.
			textMeshHelper.outlineColor = new Color(rate, rate, rate, 1 - rate);
			textMeshHelper.SetColor(new Color(1f, 1f, 1f, 1f - rate));
		}
	}
}
