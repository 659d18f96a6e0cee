/*
 * View model for the user comment panel; it adds nothing to BasicViewModel.
 */
using UnityEngine;
using President;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
	public class InputUserCommentViewModel : BasicViewModel 
	{
		public InputUserCommentViewModel()
		{
		}
	}
}
