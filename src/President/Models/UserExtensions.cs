/*
 * Compares users and teams by id with null-aware rules, and checks whether a model's owner is a
 * given user. A team match needs equal team ids and a team id other than TeamModel.InvalidTeamId,
 * so two players without a team never count as teammates.
 */
using President.Models;


namespace President.Models
{
    public static class IHasTeamIdExtensions
    {
        public static bool IsMyTeam(this IHasTeamId self, int otherTeamId)
        {
            return self.teamId == otherTeamId && self.HasValidTeam();
        }

        public static bool IsSameTeam(this IHasTeamId self, IHasTeamId other)
        {
            // Two nulls count as the same team; a single null does not.
            if (self == null) return other == null;
            if (other == null) return false;

            // The ids are equal at this point, so checking that self's team is valid covers other
            // as well.
            return self.teamId == other.teamId && self.HasValidTeam();
        }

        public static bool      HasValidTeam(this IHasTeamId self)  { return self != null && self.teamId != TeamModel.InvalidTeamId; }
        public static TeamModel GetTeam(this IHasTeamId self)       { return Session.current.teams.Get(self); }
        public static int       GetTeamId(this IHasTeamId self)     { return self.teamId; }
    }

    public static class UserModelExteisions
    {
        public static bool IsSameUser(this IHasUserId self, IHasUserId other)
        {
            if (self == null) return other == null;
            if (other == null) return false;

            return self.id == other.id;
        }

        public static bool IsSameUserOrTeam<T1, T2>(this T1 self, T2 other)
            where T1 : IHasTeamId, IHasUserId
            where T2 : IHasTeamId, IHasUserId
        {
            // Matches on user first, then falls back to team.
            return self.IsSameUser(other) || self.IsSameTeam(other);
        }
    }
}

namespace Core
{
    using President.Models;
    static class OwnershipExtensions
    {
        /// <summary>
        /// Both overloads compare user ids through IsSameUser, so a null owner matches only a null
        /// user.
        /// </summary>
        public static bool IsOwned(this IOwnedByUser model, UserModel user)       { return model.user.IsSameUser(user); }
        public static bool IsOwned(this IOwnedByUser model, President.Models.Users.Ref user)  { return model.user.IsSameUser(user); }
    }
}
