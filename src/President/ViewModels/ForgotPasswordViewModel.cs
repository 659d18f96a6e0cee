/*
 * Gathers recovery details into a ForgotAccountInfo and tracks which of two dropdown lists is
 * open. The constructor resets the account type to 1 and appends handlers to inherited commands.
 * As a result, selecting a question stores the type through the base handler and closes the list
 * here.
 */
using President.Models;
using Message;

namespace President.ViewModels
{
	public class ForgotPasswordViewModel : AdvancedRegistrationViewModel
	{
		public CommandWithArg OnInputName;
		public CommandWithArg OnInputRank;
		public CommandWithArg OnSelectAccountType;

		public ForgotPasswordViewModel(ForgotAccountInfo info) : base(info)
		{
			OnInputName += _OnInputName;
			OnInputRank += _OnInputRank;
			// This refers to the private _OnSelectQuestion below, which hides the base method of
			// the same name. The base handler stays bound from the base constructor.
			OnSelectQuestion += _OnSelectQuestion;
			OnSelectAccountType += _OnSelectAccountType;

			info.accountType = 1;
		}


		public bool questionOpened { get; private set; }
		public bool accountTypeOpened { get; private set; }

		public int accountType
		{
			get{ return (m_info as ForgotAccountInfo).accountType; }
		}

		public string accountTypeName
		{
			get
			{
				// Type 1 shows the email label. Any other value, such as 2 parsed from "2", shows
				// the Google label.
				if(accountType == 1)
				{
					return GameString.GetString(Common_msg.ACCOUNT_TYPE_EMAIL);
				}
				return GameString.GetString(Common_msg.ACCOUNT_TYPE_GOOGLE);

			}
		}
		
		protected void OnOpenQuestionList()
		{
			questionOpened = true;
			SetDirty ();
		}

		protected void OnCloseQuestionList()
		{
			questionOpened = false;
			SetDirty ();
		}

		protected void OnOpenAccountTypeList()
		{
			accountTypeOpened = true;
			SetDirty();
		}

		protected void OnCloseAccountTypeList()
		{
			accountTypeOpened = false;
			SetDirty();
		}

		private void _OnSelectQuestion(object _q)
		{
			questionOpened = false;
			SetDirty();
		}

		private void _OnSelectAccountType(object _type)
		{
			accountTypeOpened = false;
			(m_info as ForgotAccountInfo).accountType = int.Parse((string)_type);
			SetDirty();
		}

		private void _OnInputName(object _name)
		{
			(m_info as ForgotAccountInfo).userName = (string) _name;
		}

		private void _OnInputRank(object _rank)
		{
			(m_info as ForgotAccountInfo).rank = (string) _rank;
		}

	}

}
