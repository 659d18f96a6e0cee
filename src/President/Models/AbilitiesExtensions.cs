using System.Linq;

namespace President.Models
{
	// between data and battle logic
	internal static class AbilitiesExtensions {
		public
		static
		bool
		HasAbility(this BuildingModel building)
		{
			// A null ability list and an empty one both count as no ability.
			return building.abilities != null && building.abilities.Any ();
		}
	}


}
