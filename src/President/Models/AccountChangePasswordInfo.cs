/*
 * Validates a password-change form and builds the matching request. The email and Google variants
 * differ only in the request type that CreateRequest returns.
 */
using President.Networking;
using President.Models.Apis.SetUp;

namespace President.Models
{
public class AccountChangePasswordInfo : RegistrationInfo
{
    public AccountChangePasswordInfo() : base() { }

    public string currentPassword { get; set;}

    public override string GetErrorDetail()
    {
        // Checks run in this order and the first non-null message is returned: current password,
        // new password, then whether the confirmation matches.
        return PasswordError(currentPassword) ?? PasswordError() ?? PasswordCheckError();
    }

    public virtual Api<None> CreateRequest()
    {
        return new ChangePassword(currentPassword, password, passwordConfirm);
    }
}

public class GoogleAccountChangePasswordInfo : AccountChangePasswordInfo
{
    public GoogleAccountChangePasswordInfo() : base() { }

    public override Api<None> CreateRequest()
    {
        return new ChangePasswordGoogle(currentPassword, password, passwordConfirm);
    }
}
}
