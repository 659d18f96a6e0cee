/*
 * Handles input on the invite code panel. Close and back go to the base panel's requests, and
 * search raises OnSearchFriend. Keyboard input is turned into a fixed-length digit string in the
 * bound FriendListViewModel's searchText.
 */
using System;
using UnityEngine;
using President.Views;
using President.Binders;
using President.ViewModels;
using System.Text.RegularExpressions;

[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelInputInviteCode : BasicPanel
{
    public event Action OnSearchFriend = () => { };

    void OnClose()
    {
        base.RequestClose();
    }

    void OnBack()
    {
        base.RequestBack();
    }

    void OnSearch()
    {
        this.OnSearchFriend();
    }

    void OnKeyboard(Button b)
    {
        Keyboard k = b.gameObject.GetComponent<Keyboard>();

        Action<Keyboard.RESULT, string> act = (result, text) =>
        {
			if (result == Keyboard.RESULT.SUCCESS)
			{
				BindingContext context = this.GetComponent<BindingContext>();
				FriendListViewModel viewModel = context.viewModel as FriendListViewModel;

				if (viewModel != null)
				{
                    // Example: "12-34a5" becomes "12345" and is padded to "1234500000"; input with
                    // more than 10 digits is cut to its first 10, and empty input gives
                    // "0000000000".
                    Regex notNumber = new Regex("[^0-9]");
					viewModel.searchText = notNumber.Replace(text, "");
                    while (viewModel.searchText.Length < 10)
                    {
                        viewModel.searchText += "0";
                    }
                    viewModel.searchText = viewModel.searchText.Substring(0, 10);
    				viewModel.SetDirty();
				}
			}
        };

        k.Open(act);
    }
}
