/*
 * Starts the event panel for the executing user.
 */
using System;

namespace President.Models
{
	[PresidentActionAttribute(ActionType.EventPanel_start)]
	[MultiPlayActionAttribute(false)]
	public class EventPanelStart : PresidentAction
	{
		public EventPanelStart() { }
		
		protected bool skipEffect
		{
			// An action timed more than 90 seconds before the authorized clock, for example two
			// minutes earlier, skips the effect.
			get { return this.time < TimeProvider.authorizedProvider.GetTime().AddSeconds(-90); }
		}
		
		public override bool ExecuteImpl(UserModel context)
		{
			currentSession.StartEventPanel(context, !skipEffect);
			return true;
		}
	}
}
