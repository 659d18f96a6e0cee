/*
 * Request that posts a single code value to the user-friends search path and reads the result as a
 * UserMinListModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/user-friends/search")]
	public class SearchUserList : Api<UserMinListModel>
	{
		[PostParam("code")]
		protected string m_code;

		public string code {
			get {
				return m_code;
			}
			set {
				m_code = value;
			}
		}
	}
}
