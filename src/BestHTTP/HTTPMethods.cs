/*
 * Lists the HTTP request methods, with Get as the zero default.
 */
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }
}
