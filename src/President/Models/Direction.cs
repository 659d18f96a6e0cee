/*
 * Four directions, numbered in order: UL is 0, UR 1, BL 2 and BR 3.
 */
namespace President.Models
{
    public enum Direction
    {
        UL,
        UR,
        BL,
        BR
    }
}
