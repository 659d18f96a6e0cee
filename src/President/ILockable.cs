/*
 * Contract that exposes a read-only Locker through a locker property.
 */
namespace President
{
    public interface ILockable
    {
        Locker locker { get; }
    }
}
