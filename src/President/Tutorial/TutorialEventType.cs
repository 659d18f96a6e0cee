/*
 * Lists the tutorial event kinds; LEVEL_UP is the only member.
 */
namespace President.Tutorial
{
    public enum TutorialEventType
    {
        LEVEL_UP,
    }
}
