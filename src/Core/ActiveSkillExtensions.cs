/*
 * Gives any user executor a one-call way to run a GetCoinActiveSkillAction for a building and get
 * the executed action back.
 */
using System.Runtime.CompilerServices;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using UnityEngine;

namespace Core
{
	internal static class ActiveSkillExtensions
	{
		public static GetCoinActiveSkillAction GetCoinActiveSkill(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinActiveSkillAction(building));
		}
	}
}
