/*
 * Building kinds NONE, OBJECT and USER, numbered 0, 1 and 2.
 */
namespace President.Models
{
    public enum BuildingType
    {
        NONE,
        OBJECT,
        USER
    }
}
