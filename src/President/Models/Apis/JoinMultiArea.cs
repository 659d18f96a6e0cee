/*
 * Posts one multi-area id to the join endpoint and is typed to receive a LoginModel back.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{	
	[EntryPoint("/user-multi-areas/join")]
	public class JoinMultiArea : Api<LoginModel>
	{
		[PostParam("multiAreaId")]
		protected int m_multiAreaId;
		
		public JoinMultiArea(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}
	}
}
