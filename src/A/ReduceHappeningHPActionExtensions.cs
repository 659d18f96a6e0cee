using A;
using President.Models;
using President.Models.Defs;
using BE = President.Models.BuildingModel.EventType;

namespace A
{
	internal static class ReduceHappeningHPActionExtensions
	{
		public static ReduceHappeningHPAction ReduceHappeningHPSkill(
			this UserModel user,
			BuildingModel building)
		{
			var action = new ReduceHappeningHPAction(building);

			return user.Execute(action);
		}
	}
}
