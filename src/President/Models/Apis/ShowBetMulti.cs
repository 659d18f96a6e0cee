/*
 * Fetches bet information for one multi area by posting its ID, and reads a BetMultiLoginModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/user-multi-areas/bet-info")]
	public class ShowBetMulti : Api<BetMultiLoginModel>
	{
		[PostParam("multiAreaId")]
		private int m_multiAreaId;
		
		public ShowBetMulti(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}
	}
}
