/*
 * Action registered for ActionType.None that adds no behaviour of its own.
 */
namespace President.Models
{
	[SubClassAttribute(ActionType.None)]
	public class NoneAction : PresidentAction
	{
		public NoneAction() : base() { }
	}
}
