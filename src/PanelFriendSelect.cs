/*
 * Friend-selection panel carrying a public OnSelect delegate for a chosen user; closing only hides
 * the panel.
 */
using System;
using President.Models;
using President.Views;
using Message;

/// <summary>
/// フレンド選択パネル.
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelFriendSelect : BasicPanel
{
	/// <summary>
	/// 選択イベントハンドラ.
	/// </summary>
	public System.Action<IMinimumUserModel> OnSelect;

	public PanelFriendSelect ()
	{
	}

    void OnClose()
	{
		Hide();
	}
}
