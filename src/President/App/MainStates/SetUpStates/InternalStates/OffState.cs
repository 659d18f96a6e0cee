/*
 * Internal state with no behavior of its own; both security states enter it when they close.
 */
using UnityEngine;
using Message;
using President;

namespace President.App.MainStates.SetUpStates.InternalStates
{
	public class OffState : Base
	{
	}
}
