namespace President.Models
{
	internal static class UpdateLastPeopleExtensions
	{
		/// <summary>
		/// A logger for this class.
		/// </summary>
		private static Logger logger = new Logger ("president.models.level_up_action_extensions");

		/// <summary>
		/// For example, with unit 10, last 23 (bucket 2) and current 27 (bucket 2) this is
		/// false; at 31 (bucket 3) it is true.
		/// </summary>
		public static bool ShouldUpdatePeople (this UserModel user)
		{
			int unit = Defs.ConstantsDef.Instance.updatePeopleUnit;
			int lastPeopleBucket = user.area.lastPeople / unit;
			int currentPeopleBucket = user.population.currentPeople / unit;
			
			return currentPeopleBucket > lastPeopleBucket;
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
