/*
 * Ground kinds NORMAL (0) and RIVER (1), returned by IGroundInformationProvider.GetAt.
 */
namespace President.Models
{
    public enum GroundType
    {
        NORMAL,
        RIVER
    }
}
