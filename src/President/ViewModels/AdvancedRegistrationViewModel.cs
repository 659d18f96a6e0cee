/*
 * Collects the email, password, confirmation, secret answer and question choice for an account
 * form. The constructor binds each input command to a handler that copies the boxed argument into
 * the shared RegistrationInfo. Subclasses append their own handlers to the same multicast
 * commands, and those run after the ones bound here.
 */
using President.Models;
using Message;

namespace President.ViewModels
{
    public class AdvancedRegistrationViewModel : BasicViewModel
    {
        public Command OnOk;
        public CommandWithArg OnInputEmail;
        public CommandWithArg OnInputPassword;
        public CommandWithArg OnInputPasswordConfirm;
        public CommandWithArg OnInputSecretAnswer;
        public CommandWithArg OnSelectQuestion;

        protected RegistrationInfo m_info = null;

        public AdvancedRegistrationViewModel(RegistrationInfo info)
        {
            m_info = info;
            OnInputEmail += _OnInputEmail;
            OnInputPassword += _OnInputPassword;
            OnInputPasswordConfirm += _OnInputPasswordConfirm;
            OnInputSecretAnswer += _OnInputSecretAnswer;
            OnSelectQuestion += _OnSelectQuestion;
        }

        /// <summary>
        /// Each input handler casts its argument to string, so an argument of any other type throws
        /// InvalidCastException.
        /// </summary>
        private void _OnInputEmail(object _mail)
        {
            m_info.mail = (string)_mail;
        }

        private void _OnInputPassword(object _password)
        {
            m_info.password = (string)_password;
        }

        private void _OnInputPasswordConfirm(object _password)
        {
            m_info.passwordConfirm = (string)_password;
        }

        private void _OnInputSecretAnswer(object _answer)
        {
            m_info.secretAnswer = (string)_answer;
        }

        protected void _OnSelectQuestion(object arg)
        {
            // The question arrives as a numeric string, so "3" becomes type 3, and non-numeric
            // text throws FormatException. Of the handlers here, only this one calls SetDirty.
            m_info.secretQuestionType = int.Parse((string)arg);

            SetDirty();
        }

        public string secretQuestion
        {
            get
            {
                return m_info.secretQuestion;
            }
        }
    }
}
