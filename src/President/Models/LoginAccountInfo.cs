/*
 * Validates email and password for an email login, then wraps them with the device id in an
 * AdvancedLogin request.
 */
using President.Models.Apis.SetUp;

namespace President.Models
{
public class LoginAccountInfo : RegistrationInfo
{
    public LoginAccountInfo() : base() { }

    public override string GetErrorDetail()
    {
        return EmailError()
            ?? PasswordError();
    }

    public AdvancedLogin CreateRequest(string deviceId)
    {
        return new AdvancedLogin(mail, password, deviceId);
    }
}
}
