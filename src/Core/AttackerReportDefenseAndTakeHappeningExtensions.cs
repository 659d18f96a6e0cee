/*
 * Two extensions that each build an attacker-side action and run it through the user's executor:
 * one reports a building to another building, the other starts a happening on a building.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class AttackerReportDefenseExtensions
	{
		/// <summary>
		/// 建物に報告
		/// </summary>
		public static AttackerReportDefenseBuildingAction ReportDefenseBuilding(this IHasUserExecutor user, BuildingModel building, BuildingModel target)
		{
			// building becomes the action's own target, which later gets the report event and the
			// breakdown; target is the building whose defense ability is created or updated.
			var action = new AttackerReportDefenseBuildingAction(building, target);
			return user.Execute(action);
		}
	}

	static class AttackerTakeHappeningExtensions
	{
		public static AttackerTakeHappeningAction TakeAttackerHappening(this IHasUserExecutor user, AttackerModel attacker, BuildingModel building, President.Models.Defs.HappeningParamDef happening)
		{
			return user.Execute(new AttackerTakeHappeningAction(attacker, building, happening));
		}
	}
}
