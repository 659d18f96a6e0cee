/*
 * Creates an email account by posting the email, password, confirmation, secret question type and
 * answer in one request, with no response data. The question fields use the same keys that
 * ChangeQuestion posts.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/create-bcity-account")]
    public class RegisterEmailAccount : Api<None>
    {
        [PostParam("email")]
        protected string m_email;

        [PostParam("password")]
        protected string m_password;

        [PostParam("confirmPassword")]
        protected string m_confirm;

        [PostParam("secretQuestionType")]
        protected int m_questionType;

        [PostParam("secretQuestionAnswer")]
        protected string m_questionAnswer;

        /// <summary>
        /// Values are stored without validation. The password and confirmation are posted
        /// separately, under password and confirmPassword.
        /// </summary>
        public RegisterEmailAccount(string email, string password, string confirmPassword, int questionType, string questionAnwser) {
            this.m_email = email;
            this.m_password = password;
            this.m_confirm = confirmPassword;
            this.m_questionType = questionType;
            this.m_questionAnswer = questionAnwser;
        }
    }
}
