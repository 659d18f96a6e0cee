/*
 * Matchmaking payload holding a tournament read from the multi key, the matched users and an
 * optional interval, plus extensions that answer team-format and team-completeness questions.
 * Users are laid out by slot, with the first maxPlayers / 2 slots forming the first team and empty
 * slots held as null.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public class MatchMakingModel
	{
		[SerializableField("multi")]
		private TournamentModel m_tournament = null;

		public TournamentModel tournament { get { return m_tournament; } }

		[SerializableField("users")]
		private List< MatchingUserModel > m_users = null;

		public List< MatchingUserModel > users { get { return m_users; } }

		[Optional]
		[SerializableField("interval")]
		private int m_interval = 0;

		public int interval { get { return m_interval; } }
	}

	public static class MatchMakingModelExtensions
	{
		public static bool Is3on3( this MatchMakingModel model )
		{
			// Each format check returns false for a null model and otherwise delegates to the
			// tournament.
			if ( model == null ) return false;
			return model.tournament.Is3on3();
		}

		public static bool Is2on2( this MatchMakingModel model )
		{
			if ( model == null ) return false;
			return model.tournament.Is2on2();
		}

		public static bool Is1on1( this MatchMakingModel model )
		{
			if ( model == null ) return false;
			return model.tournament.Is1on1();
		}

		public static bool IsFriendMatch( this MatchMakingModel model )
		{
			if ( model == null ) return false;
			return model.tournament.IsFriendMatch();
		}

		public static bool IsCompleteFriendTeam( this MatchMakingModel model )
		{
			if ( model == null ) return false;
			// The first half of the slots is the friend team; with 6 players, 3 non-null users there are enough.
			return model.users.Take( model.tournament.maxPlayers / 2 ).NotNull().Count() >= model.tournament.maxPlayers / 2;
		}

		public static bool IsCompleteBothTeam( this MatchMakingModel model )
		{
			if ( model == null ) return false;
			// Only friend matches need every slot filled, and other matches count as complete at
			// once. With maxPlayers 4 and users [a, null, c, d], three non-null users give false.
			if ( !model.tournament.IsFriendMatch() ) return true;

			return model.users.NotNull().Count() == model.tournament.maxPlayers;
		}

		public static bool IsCurrentUserInFirstTeam( this MatchMakingModel model )
		{
			// Integer division rounds down, so maxPlayers 5 gives a two-slot first team; the
			// current user is matched by ID against Session.current.user.
			var teamMaxNum = model.tournament.maxPlayers / 2;

			var result = model.users
				.Take( teamMaxNum )
				.NotNull()
				.Where( u => u.id == Session.current.user.id )
				.Any();

			return result;
		}
	}
}
