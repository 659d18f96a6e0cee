/*
 * Request carrying one target user id, set through a property, with an UpdateModel response.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/users/good")]
	public class Good : Api<UpdateModel>
	{
		[PostParam("userId")]
		protected int m_userId;
		public int userId 
		{
			get 
			{
				return m_userId;
			}
			set 
			{
				m_userId = value;
			}
		}
	}
}
