/*
 * Adds extension methods that let any IHasUserExecutor build a HelpSendAction or HelpRecvAction
 * and pass it to UserActionExecutions.Execute, returning the action that call gives back as the
 * concrete action type.
 */
using UnityEngine;

using President.Models;
using President;

namespace Core
{
	internal static class SocialActionExtensions
	{
		static public President.Models.HelpSendAction HelpSend(this IHasUserExecutor user, President.Models.BuildingModel building, President.Models.UserModel owner)
		{
			return President.Models.UserActionExecutions.Execute(user, new HelpSendAction(building, owner));
		}
		static public President.Models.HelpRecvAction HelpRecv(this IHasUserExecutor user, President.Models.BuildingModel building, President.Models.UserModel visitor)
		{
			return President.Models.UserActionExecutions.Execute(user, new HelpRecvAction(building, visitor));
		}
	}
}
