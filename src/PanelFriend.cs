/*
 * Gives the Facebook button an icon view model that reports the Facebook login state, and handles
 * close, back and search actions. Closing first tells a bound FriendListViewModel, then requests
 * the close. Searching raises OnSearchFriend.
 */
using UnityEngine;
using System;
using President.Views;
using President.Binders;
using President.ViewModels;
[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelFriend : BasicPanel{
	public GameObject FacebookButton ;
	/// <summary>
	/// Starts as an empty lambda so OnSearch can raise it with no subscribers and no null check.
	/// </summary>
	public event System.Action OnSearchFriend=()=>{};

	protected void Awake(){
		if(FacebookButton != null){
			FacebookButton.GetComponent<BindingContext>().SetViewModel(new FBIconViewModel(this));
		}
	}

    void OnClose()
    {
        var bindingContext = GetComponent<BindingContext>();
        if (bindingContext != null)
        {
            // The cast yields null for any other view model type, and then only the close request
            // runs.
            var viewModel = bindingContext.viewModel as FriendListViewModel;
            if (viewModel != null)
            {
                viewModel.OnShowClose();
            }
        }

        this.RequestClose();
    }

    void OnBack()
    {
        this.RequestBack();
    }

    void OnSearch()
    {
        this.OnSearchFriend();
    }
}

namespace President.ViewModels
{
	/// <summary>
	/// The friend panel's Facebook icon: shows whether Facebook is signed in.
	/// </summary>
	public class FBIconViewModel : BasicViewModel
	{
		private PanelFriend m_panel;

		public FBIconViewModel(PanelFriend panel)
		{
			m_panel = panel;
		}

		public bool isLoggedIn
		{
			// Read from the controller on every access rather than stored.
			get { return FacebookController.Instance.isLoggedIn; }
		}
	}
}
