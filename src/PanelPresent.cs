/*
 * Present panel in which both the shop reward tab action and Close simply hide it.
 */
using UnityEngine;

using President.Views;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelPresent : Panel
{
	public void GoShopRewardTab()
	{
		Close();
	}

	private void Close()
	{
		Hide();
	}
}
