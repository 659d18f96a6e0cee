/*
 * Validates a new email-account form in this order: email, password, confirmation, then secret
 * answer. It builds the registration request from the same fields.
 */
using President.Models.Apis.SetUp;

namespace President.Models
{
public class RegisterAccountInfo : RegistrationInfo
{
    public RegisterAccountInfo() : base() { }

    public override string GetErrorDetail()
    {
        return EmailError()
            ?? PasswordError()
            ?? PasswordCheckError()
            ?? SecretError();
    }

    public RegisterEmailAccount CreateRequest()
    {
        return new RegisterEmailAccount(mail, password, passwordConfirm, secretQuestionType, secretAnswer);
    }
}
}
