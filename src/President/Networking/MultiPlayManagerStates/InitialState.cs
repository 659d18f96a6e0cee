/*
 * Idle state adding nothing to Base; ConnectingState enters it after failure.
 */
namespace President.Networking.MultiPlayManagerStates
{
	public class InitialState : Base
	{
	}
}
