/*
 * Validates an account-recovery form. Which checks run depends on accountType, and each check
 * returns a localized message or null.
 */
using President.Models.Apis.SetUp;

namespace President.Models
{
public class ForgotAccountInfo : RegistrationInfo
{
    public ForgotAccountInfo() : base() { }
    public string userName { get; set;}
    public string rank { get; set;}
    public int accountType { get; set;}

    public override string GetErrorDetail()
    {
        // When accountType is 1 the secret answer is also required; any other value skips that
        // check. The first failing check in the chain is the one returned.
        if (accountType == 1)
        {
            return EmailError()
                ?? SecretError()
                ?? UserNameError()
                ?? UserRankError();
        }
        else
        {
            return EmailError()
                ?? UserNameError()
                ?? UserRankError();
        }      
    }

    string UserNameError()
    {
        if (string.IsNullOrEmpty(userName))
        {
            return GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_USER_NAME);
        }
        return null;
    }

    string UserRankError()
    {
        if (string.IsNullOrEmpty(rank))
        {
            return GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_USER_RANK);
        }
        return null;
    }
}
}
