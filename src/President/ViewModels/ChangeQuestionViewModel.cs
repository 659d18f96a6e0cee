/*
 * Tracks whether the secret question list is open. On a selection, the inherited handler stores
 * the type first, and then this class closes the list.
 */
using President.Models;
using Message;

namespace President.ViewModels
{
	public class ChangeQuestionViewModel : AdvancedRegistrationViewModel
	{
		public ChangeQuestionViewModel(AccountChangeQuestionInfo info) : base(info)
		{
			OnSelectQuestion += __OnSelectQuestion;
		}

		public bool questionListOpened { get; private set; }

		protected void OnOpenQuestionList()
		{
			questionListOpened = true;
			SetDirty ();
		}

		protected void OnCloseQuestionList()
		{
			questionListOpened = false;
			SetDirty ();
		}

		protected void __OnSelectQuestion(object value)
		{
			questionListOpened = false;
			SetDirty();
		}
	}

}
