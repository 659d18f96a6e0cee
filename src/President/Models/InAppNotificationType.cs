/*
 * In-app notification kinds: NONE (0), LOGIN (1), VISIT (2) and HAPPENING (3).
 */
namespace President.Models
{
    public enum InAppNotificationType
    {
        NONE,
        LOGIN,
        VISIT,
        HAPPENING
    }
}
