using President.App.MainStates;
using at.util;
using at;

namespace President.App.MainStates {

/// <summary>
/// Adds no behaviour of its own; everything comes from Base.
/// </summary>
public class FatalErrorState : Base
{
}

}
