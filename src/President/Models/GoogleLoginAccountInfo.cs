/*
 * Validates and builds a Google login request. Off Android the account is typed in as an email
 * address; on Android, account must already hold a GoogleAccount before CreateRequest runs.
 */
using President.Models.Apis.SetUp;

namespace President.Models
{
public class GoogleLoginAccountInfo : RegistrationInfo
{
    public GoogleLoginAccountInfo() : base() { }

    public GoogleAccount account { get; set; }

    public override string GetErrorDetail()
    {
        if (Native.isAndroid == false)
        {
            return EmailError()
                ?? PasswordError();
        }
        else
        {
            return PasswordError();
        }
    }

    public AdvancedLoginGoogle CreateRequest(string deviceId)
    {
        if (Native.isAndroid == false)
        {
            // Off Android, any existing account is replaced by a new one built from mail with an
            // empty key.
            account = new GoogleAccount();
            account.name = mail;
            account.key = string.Empty;
        }
        return new AdvancedLoginGoogle(account.name, account.key, password, deviceId);
    }
}
}
