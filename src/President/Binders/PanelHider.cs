/*
 * Makes the Button on this object hide the nearest Panel among its parents when clicked.
 */
using UnityEngine;

namespace President.Binders
{
	public class PanelHider : Commander
	{
		private void Awake()
		{
			Button button = GetComponent<Button>();
			// The button gets an empty method name, and the click is handled here through
			// OnClicked.
			button.Method = string.Empty;
			button.OnClicked += this.Hide;
			button.IsCommand = true;
		}

		private void Hide()
		{
			gameObject.GetComponentInParents<Panel>().Hide();
		}
	}
}
