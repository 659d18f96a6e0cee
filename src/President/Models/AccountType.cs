/*
 * Account kinds: GUEST is 0 and PRESIDENT is set to 3, so GOOGLE becomes 4 and FACEBOOK 5.
 */
namespace President.Models
{
    public enum AccountType
    {
        GUEST,
        PRESIDENT = 3,
        GOOGLE,
        FACEBOOK
    }
}
