using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// VisitorBaseState.
	/// </summary>
	[DestroyableState]
	public class VisitorState : State<Visitor>
	{
	}
}
