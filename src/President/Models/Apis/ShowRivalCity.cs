/*
 * Posts only a user ID to the attack show path and reads a RivalCityLoginModel. The ID stays 0
 * unless it is set.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/attack/show")]
	public class ShowRivalCity : Api<RivalCityLoginModel>
	{
		[PostParam("userId")]
		protected int m_userId;

		public int userId {
			get {
				return m_userId;
			}
			set {
				m_userId = value;
			}
		}
    }
}
