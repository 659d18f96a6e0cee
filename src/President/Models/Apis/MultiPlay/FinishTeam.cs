/*
 * Team counterpart of Finish: it posts the same AreaModel list to reward-team and expects a
 * FinishTeamMultiModel, and its parameterless constructor leaves the list null.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	[EntryPoint("/user-multi-areas/reward-team")]
	public class FinishTeam : Api<FinishTeamMultiModel>
	{
		public FinishTeam()
		{
		}

		public FinishTeam(List<AreaModel> result)
		{
			m_result = result;
		}

		[PostParam("result", "ユーザの人口一覧")]
		protected List<AreaModel> m_result;
	}
}
