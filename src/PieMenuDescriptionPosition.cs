/*
 * Opens the shared description popup at this object's world position plus a fixed offset and
 * anchor, and closes it again on request.
 */
using UnityEngine;
using System.Collections;
using President.Models.Defs;
using System.Collections.Generic;

public class PieMenuDescriptionPosition : MonoBehaviour
{
	[SerializeField]
	protected Vector3 offset;
	[SerializeField]
	protected TextAnchor anchor;
	[SerializeField]
	protected PieMenuDescription description;

	public void Open(IList<NeedItemModel> items, int coins = 0)
	{
		description.Open(transform.position + offset, anchor, items, coins);
	}
	public void Close()
	{
		description.Close();
	}
}
