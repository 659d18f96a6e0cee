/*
 * Lists the HTTP authentication schemes, with Unknown as the zero default.
 */
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,

        Basic,
        Digest
    }
}
