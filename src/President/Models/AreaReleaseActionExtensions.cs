/*
 * Executes an AreaReleaseAction for the area described by def and returns the result of Execute.
 */
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	internal static class AreaReleaseActionExtensions
	{
		public static AreaReleaseAction AreaRelease(this UserModel user, AreaDef def)
		{
			var action = new AreaReleaseAction(def);
			return user.Execute(action);
		}
	}
}
