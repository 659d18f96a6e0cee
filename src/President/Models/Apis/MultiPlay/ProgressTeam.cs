/*
 * Requests team progress for one multi-area and receives the same FinishTeamMultiModel shape used
 * for team results; its id field is tagged SerializableField.
 */
using UnityEngine;
using President.Models.Apis;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	[EntryPoint("/user-multi-areas/progress-team")]
	public class ProgressTeam : Api<FinishTeamMultiModel>
	{
		public ProgressTeam()
		{
		}

		public ProgressTeam(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}
		
		[SerializableField("multiAreaId")]
		protected int m_multiAreaId;
	}
}
