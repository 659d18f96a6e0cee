/*
 * Holds the follows and followers lists with their total counts, and grows either list one page at
 * a time. Load and LoadVisitors are static wrappers over HttpManager. AddLoadFollows and
 * AddLoadFollowers each pass the current list length and 10, append the returned users, and then
 * fire OnEvent so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using President.Models;
using UnityEngine;

namespace President.Models
{
    public class FriendUserModel
    {
        [SerializableField("follows")]
        private List<UserRelationshipModel> m_follows;

        [SerializableField("followers")]
        private List<UserRelationshipModel> m_followers;
        
        /// <summary>
        /// The two totals are separate fields. Appending pages does not update them, so they can
        /// differ from the list counts.
        /// </summary>
        [SerializableField("followCount")]
        private XorInt m_followCount;
        
        [SerializableField("followerCount")]
        private XorInt m_followerCount;

        /// <summary>
        /// Starts with an empty handler, so Emit can invoke it without a null check.
        /// </summary>
        public event Action OnEvent = () => {};

        public List<UserRelationshipModel> follows {
            get {
                return m_follows;
            }
        }
        
        public List<UserRelationshipModel> followers {
            get {
                return m_followers;
            }
        }
        
        public int followCount {
            get {
                return m_followCount;
            }
        }
        
        public int followerCount {
            get {
                return m_followerCount;
            }
        }

        /// <summary>
        /// フレンド一覧を取得する
        /// </summary>
        public static YieldInstruction Load(Action<FriendUserModel> callback)
        {
            return HttpManager.I.FriendUserList(callback);
        }
        
        /// <summary>
        /// 足あと一覧を取得する
        /// </summary>
        public static YieldInstruction LoadVisitors(List<int> userIds, Action<UserMinListModel> callback)
        {
            return HttpManager.I.GetUserInfo(userIds, callback);
        }
        
        /// <summary>
        /// Example: with 20 follows already loaded, this passes 20 and 10. The callback then
        /// appends m.users and emits. m_follows must already be set, or reading Count throws.
        /// </summary>
        public YieldInstruction AddLoadFollows()
        {
            return HttpManager.I.FollowUserList(this.m_follows.Count, 10, m => {
                this.m_follows.AddRange(m.users);
                this.Emit();
            });
        }
        
        /// <summary>
        /// Same steps as AddLoadFollows, but on the followers list. Calling it again before the
        /// callback runs passes the same length a second time.
        /// </summary>
        public YieldInstruction AddLoadFollowers()
        {
            return HttpManager.I.FollowerUserList(this.m_followers.Count, 10, m => {
                this.m_followers.AddRange(m.users);
                this.Emit();
            });
        }
        
        public void Emit()
        {
            this.OnEvent();
        }
    }
}
