/*
 * Posts the same userId and visitAreaId fields as ShowFriend, but reads the reply as an
 * OfficialCityLoginModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Shows the official city.
	/// </summary>
	[EntryPoint("/user-friends/show")]
	public class ShowOfficialCity : Api<OfficialCityLoginModel>
	{
		[PostParam("userId")]
		protected int m_userId;
		
		/// <summary>
		/// The default is read from GameUI.Instance when this object is constructed, so GameUI must
		/// already exist. The setter can override the value afterwards.
		/// </summary>
		[PostParam("visitAreaId")]
		protected int m_visitAreaId = GameUI.Instance.AreaDirectionArrowButton.visitAreaId;

		public int userId {
			get {
				return m_userId;
			}
			set {
				m_userId = value;
			}
		}
		
		public int visitAreaId {
			get {
				return m_visitAreaId;
			}
			set {
				m_visitAreaId = value;
			}
		}
	}
}
