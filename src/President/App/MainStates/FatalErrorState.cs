/*
 * Empty state type whose behaviour all comes from Base.
 */
using President.App.MainStates;

namespace President.App.MainStates {

public class FatalErrorState : Base
{
}

}
