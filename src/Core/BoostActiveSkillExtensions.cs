/*
 * Extension that creates a gold-paid skill cool-time boost for one building and runs it through
 * the user's executor.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class BoostActiveSkillExtensions
	{
		public static BoostActiveSkillAction BoostActiveSkill(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BoostActiveSkillAction(model);
			return user.Execute(action);
		}
	}
}
