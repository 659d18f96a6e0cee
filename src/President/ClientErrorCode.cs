/*
 * Client-side error codes; NONE is zero, deserialization failure is one.
 */
namespace President
{
    public enum ClientErrorCode
    {
        NONE = 0,
        FAILED_TO_DESERIALIZE = 1,
    }
}
