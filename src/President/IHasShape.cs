/*
 * Contract that exposes a Vector2 shape, read-only to callers of this interface.
 */
namespace President
{
    using UnityEngine;

    public interface IHasShape
    {
        Vector2 shape { get; }
    }
}
