/*
 * Friend node status with a single member, NONE, whose value is 0.
 */
namespace President.Models
{
    public enum FriendNodeStatus
    {
        NONE
    }
}
