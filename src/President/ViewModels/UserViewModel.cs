/*
 * Presents one user in a relationship list: name, level, region, online state, follow relations
 * and an icon chosen from the user id. Many values need the richer UserRelationshipModel and fall
 * back to empty or false for other model types. A visitor object can be loaded asynchronously.
 * Dispose marks the model dead, so a visitor that arrives late is destroyed instead of kept.
 * Follow actions set a local override so the display changes at once, then hand the request to the
 * parent FriendViewModel.
 */
using System;
using System.Linq;

using UnityEngine;

using President.Models;
using Message;
using President.Grid;

namespace President.ViewModels
{
    public class UserViewModel : ViewModel, IHasCompatibleVersion
    {
        private IUserRelationshipModel m_model;
        /// <summary>
        /// Once true it stays true. It makes Dispose run only once and tells pending visitor
        /// callbacks to discard their result.
        /// </summary>
        private bool disposed;
        private Visitor m_visitor;

        public UserViewModel(IUserRelationshipModel user)
        {
            m_model = user;
        }

        /// <summary>
        /// Within this class the index only feeds indexedName.
        /// </summary>
        public UserViewModel(IUserRelationshipModel user, int index)
        {
            m_model = user;
            this.index = index;
        }

        public IUserRelationshipModel model
        {
            get
            {
                return m_model;
            }
        }

        public int compatibleVersion
        {
            get
            {
                // The wrapped model must implement IHasCompatibleVersion for this to return a
                // value.
                IHasCompatibleVersion hasCompatible = m_model as IHasCompatibleVersion;
                return hasCompatible.compatibleVersion;
            }
        }

        public int index
        {
            get;
            set;
        }

        public GameObject visitor
        {
            get
            {
                return m_visitor != null ? m_visitor.gameObject : null; 
            }
        }

        /// <summary>
        /// {0:00} pads the number to two digits, so 1 becomes "Chara01" in the sprite name.
        /// </summary>
        private static string _fmt = "CB_UI_Sign_Chara{0:00}_A_001";
        /// <summary>
        /// Three sprites are built per instance, and icon picks one by userId modulo 3.
        /// </summary>
        private SpriteRepresentation[] _sprites = new[] 
                {
                    SpriteRepresentation.Specialist(string.Format(_fmt, 1)), 
                    SpriteRepresentation.Specialist(string.Format(_fmt, 2)), 
                    SpriteRepresentation.Specialist(string.Format(_fmt, 3)), 
                };

        public void RequestVisitor()
        {
            // Only a UserRelationshipModel carries a passport; for other models no visitor is
            // requested.
            var user = m_model as UserRelationshipModel;
            if (user != null)
            {
                Visitor.Create(user.passport, (v, holder, e) =>
                {
                    // The load can finish after Dispose. The object is then destroyed so it is not
                    // left in the scene.
                    if (disposed)
                    {
                        UnityEngine.Object.Destroy(v.gameObject);
                        return;
                    }

                    m_visitor = v;

                    // Notifies bound views that the visitor property now has a game object.
                    SetDirty();
                });
            }
        }

        public override void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;

            if (m_visitor)
            {
                UnityEngine.Object.Destroy(m_visitor.gameObject);
                m_visitor = null;
            }
        }

        public bool isFollower
        {
            get
            {
                return m_model.follow;
            }
        }

        private bool? visiableFollowdUser;
        public bool isFollowdUser
        {
            get
            {
                // A value set by OnFollow or OnUnfollow overrides the model and is never cleared
                // here. Until one is set, the model's follower flag is used.
                return visiableFollowdUser != null ? visiableFollowdUser.Value : m_model.follower;
            }
        }

        public bool isFriend
        {
            get
            {
                // Mutual only when both flags are true. isOnlyFollow and isOnlyFollowed cover the
                // two one-sided cases, and when neither flag is set all three are false.
                return isFollower && isFollowdUser;
            }
        }

        public bool isOnlyFollow
        {
            get
            {
                return isFollower && !isFollowdUser;
            }
        }

        public bool isOnlyFollowed
        {
            get
            {
                return !isFollower && isFollowdUser;
            }
        }

        public string userRank
        {
            get
            {
                var user = m_model as UserRelationshipModel;
                if (user == null)
                {
                    return string.Empty;
                }

                return user.level.ToString();
            }
        }

        public bool isOnline
        {
            get
            {
                // A matching id among the session's current visitors counts as online even if the
                // model says otherwise.
                if (!Session.current.visitors.IsNullOrEmpty() &&
                    Session.current.visitors.Where(x => x.model.id == m_model.id).Any())
                {
                    return true;
                }

                var user = m_model as UserRelationshipModel;
                // Users whose model is not a UserRelationshipModel report offline unless found
                // among the visitors.
                return user != null && user.isOnline;
            }
        }

        public SpriteRepresentation rateImage
        {
            get
            {
                var user = m_model as UserRelationshipModel;
                return user.rateImage;
            }
        }

        public bool happening
        {
            get
            {
                var user = m_model as UserRelationshipModel;
                return user != null && !string.IsNullOrEmpty(user.happening);
            }
        }

        public bool isSelf
        {
            get
            {
                return this.model.id == Session.current.self.id;
            }
        }

        public int userId
        {
            get
            {
                return m_model.id;
            }
        }

        public string name
        {
            get
            {
                return m_model.name;
            }
        }

        public string comment
        {
            get
            {
                var user = m_model as UserRelationshipModel;
                if (user != null)
                {
                    return user.comment;
                }

                return string.Empty;
            }
        }

        public string indexedName
        {
            get
            {
                // Example: index 3 and name "Name" give "3. Name".
                return index.ToString() + ". " + name;
            }
        }

        public string level
        {
            get
            {
                var user = m_model as UserRelationshipModel;
                if (user != null)
                {
                    return user.level.ToString();
                }

                return string.Empty;
            }
        }

        public string region
        {
            get
            {
                var user = m_model as UserRelationshipModel;
                if (user != null)
                {
                    return user.region;
                }

                return string.Empty;
            }
        }

        public SpriteRepresentation icon
        {
            get
            {
                // Example: userId 7 gives 7 % 3 = 1, the second sprite, Chara02.
                return _sprites[userId % 3];
            }
        }

        public FriendViewModel parent { get; set; }

        private void OnFollow()
        {
            // The local override changes the display immediately, before the parent acts on the
            // request.
            visiableFollowdUser = true;
            SetDirty();

            // parent must be assigned before any of these handlers run.
            parent.OnSetFollow(this, true);
        }

        private void OnUnfollow()
        {
            visiableFollowdUser = false;
            SetDirty();

            parent.OnSetFollow(this, false);
        }

        private void OnGift()
        {
            parent.OnGift(this);
        }

        private void OnVisit()
        {
            parent.OnVisit(this);
        }

        private void OnRequestBlock()
        {
            parent.OnRequestBlock(this);
        }

        private void OnRemoveBlock()
        {
            parent.OnRequestCancelBlock(this);
        }

        private void OnDestroy()
        {
        }

        public override bool Equals(object obj)
        {
            // An object that is not a UserViewModel becomes null here and compares unequal.
            return Equals(obj as UserViewModel);
        }

        public override int GetHashCode()
        {
            return m_model.GetHashCode();
        }

        public bool Equals(UserViewModel x)
        {
            // Two view models are equal when their userId values match, whatever model instance
            // each wraps.
            return x != null && x.userId == userId;
        }
    }
}
