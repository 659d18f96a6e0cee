/*
 * Holds no data and has only a parameterless constructor.
 */
namespace President.Models
{
    public class VisitorEvent
    {
        public VisitorEvent()
        {
        }
    }
}
