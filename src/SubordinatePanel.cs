/*
 * A panel that clears the buttons under ButtonParent each time it shows. BuildElement only hides
 * it, and Subordinate does nothing.
 */
using President.Models;
using UnityEngine;

public class SubordinatePanel : Panel
{
	public GameObject ConfirmPanel;
	public Transform ButtonParent;
	public TextMesh NeedTime;
	public TextMesh NeedCoin;


	protected override void OnPanelShowing()
	{
		base.OnPanelShowing();

		ButtonParent.Clear();
	}

	public void BuildElement(Button button)
	{
		Hide();
	}

	public void Subordinate(Button button)
	{
	}
}
