/*
 * A base view model with back and close commands. Both constructors set them to empty actions, so
 * callers can invoke them without a null check.
 */
namespace President.ViewModels
{
	using UnityEngine;
	public class BasicViewModel : ViewModel
	{
		public Command OnRequestBack;
		public Command OnRequestClose;

		public BasicViewModel()
		{
			OnRequestBack = () => { };
			OnRequestClose = () => { };
		}
		public BasicViewModel(ViewModel parent) : base(parent)
		{
			OnRequestBack = () => { };
			OnRequestClose = () => { };
		}
	}
}
