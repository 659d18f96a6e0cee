namespace President.Models
{
	internal static class UpdateLastPeopleExtensions
	{
		/// <summary>
		/// A logger for this class.
		/// </summary>
		private static Logger logger = new Logger ("president.models.level_up_action_extensions");

		/// <summary>
		/// For example, with unit 10, last 23 (remainder 3) and current 27 (remainder 7) this is
		/// true; at 31 (remainder 1) it is false.
		/// </summary>
		public static bool ShouldUpdatePeople (this UserModel user)
		{
			int unit = Defs.ConstantsDef.Instance.updatePeopleUnit;
			int lastPeopleRemainder = user.area.lastPeople % unit;
			int currentPeopleRemainder = user.population.currentPeople % unit;
			
			return currentPeopleRemainder > lastPeopleRemainder;
		}
		
		public static UpdateLastPeopleAction TryUpdatePeople (this UserModel user)
		{
			// The current population is recorded only when the check passes; otherwise null is
			// returned.
			if (user.ShouldUpdatePeople ()) {
				return UserActionExecutions.Execute<UpdateLastPeopleAction> (user, new UpdateLastPeopleAction (user.population.currentPeople));
			} else {
				return null;
			}
		}
	}
}
