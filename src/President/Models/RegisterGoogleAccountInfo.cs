/*
 * Validates the password for a Google account registration and builds the request from the
 * GoogleAccount stored in account.
 */
using President.Models.Apis.SetUp;

namespace President.Models
{
public class RegisterGoogleAccountInfo : RegistrationInfo
{
    public RegisterGoogleAccountInfo() : base() { }

    public GoogleAccount account { get; set; }

    public override string GetErrorDetail()
    {
        return PasswordError()
            ?? PasswordCheckError();
    }

    public RegisterGoogleAccount CreateRequest()
    {
        // mail is overwritten with the account name, so it reflects that name after the request is
        // built.
        mail = account.name;
        return new RegisterGoogleAccount(account.name, account.key ,password);
    }
}
}
