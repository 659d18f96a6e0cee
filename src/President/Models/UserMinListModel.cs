/*
 * A list of user entries with search helpers and a way to merge follow changes into it.
 * SearchRecomend and SearchFromCode pass the callback straight to HttpManager. UpdateFollow
 * locates the user from a TargetUserMinListModel and updates that entry's follow flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace President.Models
{
	public class UserMinListModel
	{
		[SerializableField("users")] protected List<UserRelationshipModel> m_users;

		public event Action OnEvent = () => {};

		public List<UserRelationshipModel> users {
			get {
				return m_users;
			}
		}
        
        /// <summary>
        /// ユーザーを検索
        /// </summary>
        public static YieldInstruction SearchRecomend(Action<UserMinListModel> callback)
        {
            return HttpManager.I.RecomendUserList(callback);
        }

		/// <summary>
		/// ユーザー検索（で得られたモデルから）
		/// </summary>
		public static YieldInstruction SearchFromCode(string code, Action<Error, UserMinListModel> callback)
		{
			return HttpManager.I.SearchUserListFromCode(code, callback);
		}
        
        /// <summary>
        /// Scans linearly by id and stops at the first match; if no entry has the id, nothing
        /// changes. Example: for users with ids 3, 7 and 9 and a target id of 7, only the second
        /// entry is updated. Only that entry emits, not this list.
        /// </summary>
        public void UpdateFollow(TargetUserMinListModel model)
        {
            var u = model.user;
            
            for (int i = 0; i < m_users.Count; i++)
            {
                if (m_users[i].id == u.id) {
                    m_users[i].UpdateFollow(u.follow, u.follower);
                    break;
                }
            }
        }

        public void Emit()
        {
            OnEvent();
        }
    }
}
