/*
 * Declares a plain collection of BuildingAbilityModel entries with no added behaviour.
 */
namespace President.Models
{
	public class BuildingAbilities : CollectionManager<BuildingAbilityModel>
	{
	}
}
