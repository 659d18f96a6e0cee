/*
 * The single member NONE, which equals default(StaffActionType), zero.
 */
namespace President.Models
{
    public enum StaffActionType
    {
        NONE,
    }
}
