/*
 * Skill target kinds: NONE is 0 and BUILDING is 1.
 */
namespace President.Models
{
    public enum SkillTargetType
    {
        NONE,
        BUILDING
    }
}
