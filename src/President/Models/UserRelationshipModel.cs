/*
 * Describes another user as seen by the current one: identity, region, area, comment, level,
 * online state, passport, rating, and whether each follows the other. An instance is filled from
 * response fields, or built through the id and region constructor or through CreateDummy.
 * SetFollow sends a follow or unfollow through HttpManager. UpdateFollow writes the two flags
 * locally and fires OnEvent so listeners can redraw.
 */
using System;
using UnityEngine;

namespace President.Models
{
    public class UserRelationshipModel : IHasCompatibleVersion, IMinimumUserModel, IUserRelationshipModel
    {
		[SerializableField("id", "ユーザーのID")] protected XorInt m_id;
		[SerializableField("name", "ユーザーの名前")] protected string m_name;
		[SerializableField("companyId"), TemporaryOptional] protected Def<Defs.CompanyDef>.Ref m_company;
		[SerializableField("areaId", "areaId"), Optional] private XorInt m_areaId;
		[SerializableField("comment", "コメント"), Optional] protected CommentModel m_comment;
		[SerializableField("follow", "フォローしているか"), Optional] protected bool m_follow;
		[SerializableField("follower", "フォローされているか"), Optional] protected bool m_follower;
		[SerializableField("levelId", ""), Optional] protected XorInt m_level;
		[SerializableField("isOnline", "オンラインかどうか"), TemporaryOptional] protected bool m_isOnline;
		[SerializableField("happening", "発生しているハプニング"), TemporaryOptional] protected string m_happening;
		/// <summary>
		/// Starts at 1, and passport starts as an empty PassportModel, so both hold values before
		/// any data is read.
		/// </summary>
		[SerializableField("acv", "訪問に必要なアプリ内部バージョン"), TemporaryOptional] protected XorInt m_compatibleVersion = 1;
    	[SerializableField("passport", "モデル設定"), TemporaryOptional] protected PassportModel m_passport = new PassportModel();
    	[SerializableField("region", "ユーザーのリージョン")] protected string m_region;
		/// <summary>
		/// Has no default. rateImage reads through this field, so it must be set before rateImage
		/// is used.
		/// </summary>
		[SerializableField("rating", "レーティング")] protected RatingModel m_rating;
		
		/// <summary>
		/// Starts with an empty handler, so Emit never needs a null check.
		/// </summary>
		public event Action OnEvent = () => {};

		public UserRelationshipModel() {}

        /// <summary>
        /// Builds a minimal entry for a known user, with areaId defaulting to 1. The id goes
        /// through the property setter into XorInt storage. Name, rating and comment stay unset.
        /// </summary>
        public UserRelationshipModel(int userId, string region, int areaId = 1)
        {
            id = userId;
            m_region = region;
            m_areaId = areaId;
        }

        /// <summary>
		/// ユーザID
		/// </summary>
		/// <value>The id.</value>
        public int id {
            get {
                return m_id;
            }
			set {
				m_id = value;
			}
        }

		/// <summary>
		/// ユーザ名
		/// </summary>
		/// <value>The name.</value>
        public string name {
			get {
				return m_name;
			}
			set {
				m_name = value;
			}
        }
		
		/// <summary>
        /// Gets the company.
        /// </summary>
        /// <value>The company.</value>
        public Defs.CompanyDef company {
            // Resolves the company reference through Value on every read.
            get {
                return m_company.Value;
            }
        }
        
        public int areaId {
            get {
                return m_areaId;
            }
        }

        /// <summary>
        /// ユーザのコメント
        /// </summary>
        /// <value>The comment.</value>
        public string comment {
            // The CommentModel is returned as a string through a conversion defined on
            // CommentModel.
            get {
                return m_comment;
            }
        }

        public bool follow {
            get {
                return m_follow;
            }
        }

        public bool follower {
            get {
                return m_follower;
            }
        }

        public int level {
            get {
                return (int)m_level;
            }
        }

        public bool isOnline {
            get {
                return m_isOnline;
            }
        }

        public string happening {
            get {
                return m_happening;
            }
        }

        public int compatibleVersion {
            get {
                return (int)m_compatibleVersion;
            }
        }

        public PassportModel passport {
            get {
                return m_passport;
            }
        }

        public string region {
            get {
                return m_region;
            }
        }

        public RatingModel rating {
            get {
                return m_rating;
            }
        }

        /// <summary>
        /// Static, so a caller needs only a user id. A null callback is skipped, but on the follow
        /// path the mission check still runs. Unfollowing checks no mission.
        /// </summary>
        public static void SetFollow(int userId, bool follow, Action<FriendUserModel> callback)
        {
            if (follow)
            {
                HttpManager.I.Follow(userId, m => {
                    if (callback != null)
                    {
                        callback(m);
                    }
                    // Runs inside the response handler after the callback, so the follow mission
                    // check happens only once the follow request has returned.
                    Session.current.user.missions.CheckCondition<FollowCondition>(null, 1);
                });
            }
            else 
            {
                HttpManager.I.Unfollow(userId, m => {
                    if (callback != null)
                    {
                        callback(m);
                    }
                });
            }
        }

        /// <summary>
        /// Overwrites both flags before emitting, so subscribers see the new values when OnEvent
        /// fires.
        /// </summary>
        public void UpdateFollow(bool follow, bool follower)
        {
            m_follow = follow;
            m_follower = follower;

            this.Emit();
        }
        

        public void Emit()
        {
            this.OnEvent();
        }

        /// <summary>
        /// Gets the rate image.
        /// </summary>
        /// <value>The rate image.</value>
        public SpriteRepresentation rateImage {
            // Reads rating.def.fileNameBig, so rating and its def must both be set.
            get {
                return SpriteRepresentation.Rate(rating.def.fileNameBig);
            }
        }

        /// <summary>
        /// Placeholder entry with a dummy rating, the name dummy and level 99, so views that read
        /// those values have something to show without server data.
        /// </summary>
        public static UserRelationshipModel CreateDummy()
        {
            var user = new UserRelationshipModel();
            user.m_rating = new RatingModel();
            user.m_rating.SetDummy(1);
            user.m_name = "dummy";
            user.m_level = 99;
            return user;
        }
	}
}
