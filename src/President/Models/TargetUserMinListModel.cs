/*
 * Wraps a single user entry. UserMinListModel.UpdateFollow takes it to refresh that user's follow
 * flags inside a list.
 */
using UnityEngine;

namespace President.Models
{
    /// <summary>
    /// GET /userfriends/が持ってるモデル
    /// </summary>
	public class TargetUserMinListModel
	{
		[SerializableField("user")] protected UserRelationshipModel m_user;

		public UserRelationshipModel user {
			get {
				return m_user;
			}
		}
	}
}
