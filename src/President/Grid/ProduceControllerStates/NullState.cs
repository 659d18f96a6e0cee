/*
 * A state with no behaviour of its own that keeps every Base default; DispatchState picks it for
 * buildings that have no producer role.
 */
using UnityEngine;
using President.Models;

namespace President.Grid.ProduceControllerStates
{
	public class NullState : Base
	{
	}
}
