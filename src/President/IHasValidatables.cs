/*
 * Contract that exposes an IEnumerable of IValidatable objects through validatables.
 */
namespace President
{
    using System.Collections.Generic;

    public interface IHasValidatables
    {
        IEnumerable<IValidatable> validatables { get; }
    }
}
