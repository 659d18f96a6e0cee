/*
 * Wraps one user for a ranking list, with rank and people set later by the list or through Set.
 * The two constructors take either a plain or a ranked user model and fill model or modelRanked to
 * match, leaving the other null. Both derive the same own-user and gender flags from the session
 * and the passport.
 */
using President.Models;

namespace President.ViewModels
{
    public class RankingEntryViewModel : ViewModel
    {
        public RankingEntryViewModel(UserModel user)
        {
            model = user;
            this.user = new UserViewModel(user);
            // Compares the session user's id with the wrapped user's id to mark the local player's
            // own row.
            this.isMyUser = Session.current.user.id == this.user.userId;
            this.isMale = user.passport.passportId == 1;
        }

        public RankingEntryViewModel(RankedUserModel user)
        {
            modelRanked = user;
            this.user = new UserViewModel(user);
            isMyUser = Session.current.user.id == this.user.userId;
            this.isMale = user.passport.passportId == 1;
        }

        public UserModel model { get; private set; }
        public RankedUserModel modelRanked { get; private set; }
        public UserViewModel user { get; private set; }
        public int rank { get; set; }
        public int people { get; set; }
        /// <summary>
        /// Follow is offered only for other players who are not already followers.
        /// </summary>
        public bool IsFollowable{ get { return !isMyUser && !user.isFollower ; } }
        public bool isMyUser = false;

        /// <summary>
        /// Returns this so it can be chained inside a Select, as the ranked-user path in
        /// RankingViewModel does.
        /// </summary>
        public RankingEntryViewModel Set(int rank , int people)
        {
            this.rank = rank;
            this.people = people;
            return this;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Disposes the inner UserViewModel that either constructor creates.
            if( user != null)user.Dispose();
        }

        public bool isMale = true;
    }
}
