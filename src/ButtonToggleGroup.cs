/*
 * Keeps one toggle open at a time: opening a different toggle sets the previous one's Toggle to
 * false.
 */
using UnityEngine;

public class ButtonToggleGroup : MonoBehaviour
{
	private ButtonToggle opend;

	public void OnOpen(ButtonToggle button)
	{
		if (this.opend != null && this.opend != button)
		{
			this.opend.Toggle = false;
		}
		this.opend = button;
	}
}
