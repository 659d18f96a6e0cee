/*
 * Declares a class with no members beyond a parameterless constructor.
 */
namespace President.Models
{
    public class Empty
    {
        public Empty()
        {
        }
    }
}
