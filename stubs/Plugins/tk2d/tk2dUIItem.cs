// Stands in for 2D Toolkit's UI item (tk2dUIItem): the clickable part of a UI control; SimulateClick raises down, up and click as a touch would.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;

	/// <summary>
	/// A press and release on this item (the device stand-in's tap sends it by message).
	/// </summary>
	public void SimulateClick()
	{
		if (OnDown != null)
			OnDown();
		if (OnUp != null)
			OnUp();
		if (OnClick != null)
			OnClick();
		if (OnClickUIItem != null)
			OnClickUIItem(this);
	}
}
