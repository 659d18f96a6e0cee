/*
 * Result models for the end of a multi-play match. FinishModel holds the ranked users, the
 * player's own rank, the rewards and the before and after ratings, and derives a win or loss and a
 * rating delta from them. Its second constructor builds a local instance from a list of users,
 * with placeholder ratings. FinishTeamMultiModel holds two teams, per-category ranks, offline
 * users, rewards and ratings, and CreateDummy fills it with fixed sample values. The extension
 * class reads the teams by position, index 0 as left and 1 as right, and compares their total
 * points.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using President.Models.Defs;
using President.Models.Apis;


namespace President.Models.Apis.MultiPlay
{
	public class FinishModel
	{
		[SerializableField("ranks")]
		public List<RankedUserModel> ranks;

		[SerializableField("rank", "自分の順位")]
		public XorInt rank;
		
		[SerializableField("rewards", "報酬")]
		protected List<BattleRewardModel> _rewards;

		[Optional]
		[SerializableField("beforeRate", "PvP前の称号情報")]
		private RatingModel m_beforeRate;

		[Optional]
		[SerializableField("afterRate", "PvP前の称号情報")]
		private RatingModel m_afterRate;

		public FinishModel()
		{
		}
		
		/// <summary>
		/// Builds a result without a server response: one RankedUserModel per user in input order,
		/// an empty reward list, and both ratings prepared by SetDummy(1) in the same way.
		/// </summary>
		public FinishModel(IEnumerable<UserModel> users, int rank)
		{
			ranks = users.Select(x => new RankedUserModel(x)).ToList();
			this.rank = rank;
			// An empty list rather than null lets the rewards getter return an empty list instead
			// of throwing.
			this._rewards = new List<BattleRewardModel>();

			m_beforeRate = new RatingModel();
			m_beforeRate.SetDummy(1);

			m_afterRate = new RatingModel();
			m_afterRate.SetDummy(1);
		}

		public List<Reward> rewards
		{
			get
			{
				// Builds a new list of each entry's reward on every read; if _rewards was never
				// set, Select throws ArgumentNullException.
				return _rewards.Select(x => x.reward).ToList();
			}
		}

		public RatingModel beforeRate 
		{
			get 
			{
				return m_beforeRate;
			}
			set 
			{
				m_beforeRate = value;
			}
		}

		public RatingModel afterRate 
		{
			get 
			{
				return m_afterRate;
			}
			set 
			{
				m_afterRate = value;
			}
		}

		public bool isTutorial { get; set; }

		/// <summary>
		/// First place wins; every other place loses.
		/// </summary>
		public GameDef.ResultStatus result
		{
			get { return rank == 1 ? GameDef.ResultStatus.Win : GameDef.ResultStatus.Lose; }
		}

		/// <summary>
		/// The rating points the match gave (after less before); 0 without ratings.
		/// </summary>
		public int score
		{
			// For example, before point 80 and after point 110 give 30, and a drop in points gives
			// a negative value.
			get { return (m_beforeRate != null && m_afterRate != null) ? m_afterRate.point - m_beforeRate.point : 0; }
		}
	}
	
	public class FinishTeamMultiModel
	{
		/// <summary>
		/// Public despite the m_ prefix, so the extension methods below can read the teams by
		/// index.
		/// </summary>
		[SerializableField("teams", "チーム")]
		public List<FinishTeamModel> m_teams;

		[Optional]
		[SerializableField("populationRank", "人口ランク")]
		private int m_populationRank;

		[Optional]
		[SerializableField("coinRank", "取得コインランク")]
		private int m_coinRank;

		[Optional]
		[SerializableField("areaRank", "面積ランク")]
		private int m_areaRank;

		[Optional]
		[SerializableField("flagRank", "フラッグランク")]
		private int m_flagRank;
		
		[Optional]
		[SerializableField("contributionRankRank", "チームワークランク")]
		private int m_contributionRankRank;

		[Optional]
		[SerializableField("overallRank", "総合ランク")]
		private int m_overallRank;

		[Optional]
		[SerializableField("offlineUserIds", "オフラインのユーザ一覧")]
		private List<Users.Ref> m_offlineUsers = new List<Users.Ref>();

		[Optional]
		[SerializableField("rewards", "報酬")]
		protected List<BattleRewardModel> m_rewards;

		[Optional]
		[SerializableField("beforeRate", "PvP前の称号情報")]
		private RatingModel m_beforeRate;
		
		[Optional]
		[SerializableField("afterRate", "PvP前の称号情報")]
		private RatingModel m_afterRate;

		public FinishTeamMultiModel()
		{
		}

		public int populationRank
		{
			get
			{
				return m_populationRank;
			}
		}

		public int coinRank
		{
			get
			{
				return m_coinRank;
			}
		}

		public int areaRank
		{
			get
			{
				return m_areaRank;
			}
		}

		public int flagRank
		{
			get
			{
				return m_flagRank;
			}
		}
		
		public int contributionRankRank
		{
			get
			{
				return m_contributionRankRank;
			}
		}

		public int overallRank
		{
			get
			{
				return m_overallRank;
			}
		}

		/// <summary>
		/// Returns the raw list, which stays null when the optional rewards key was not filled.
		/// </summary>
		public List<BattleRewardModel> battleRewards
		{
			get
			{
				return m_rewards;
			}
		}
		
		public List<Reward> rewards
		{
			get
			{
				// Projects each reward into a new list on every read; a null m_rewards makes
				// Select throw ArgumentNullException.
				return m_rewards.Select(x => x.reward).ToList();
			}
		}

		public RatingModel beforeRate 
		{
			get 
			{
				return m_beforeRate;
			}
			set 
			{
				m_beforeRate = value;
			}
		}

		public RatingModel afterRate 
		{
			get 
			{
				return m_afterRate;
			}
			set 
			{
				m_afterRate = value;
			}
		}
		
		public List<Users.Ref> offlineUsers
		{
			get 
			{
				return m_offlineUsers;
			}
		}

		/// <summary>
		/// Builds a sample result: two teams made from the first two users, fixed category ranks,
		/// one dummy reward, and ratings rising from 80 to 110 points. With fewer than two users,
		/// ElementAtOrDefault passes the default UserModel for each missing slot.
		/// </summary>
		public static FinishTeamMultiModel CreateDummy(IEnumerable<UserModel> users, int rank)
		{
			FinishTeamMultiModel model = new FinishTeamMultiModel();
			model.m_teams = new List<FinishTeamModel>()
			{
				FinishTeamModel.CreateDummy(users.ElementAtOrDefault(0)) ,
				FinishTeamModel.CreateDummy(users.ElementAtOrDefault(1))
			};
			model.m_populationRank = 5;
			model.m_coinRank = 0;
			model.m_areaRank = 4;
			model.m_flagRank = 0;
			model.m_contributionRankRank = 5;
			model.m_overallRank = 5;
			model.m_rewards = new List<BattleRewardModel>()
			{
				BattleRewardModel.CreateDummy()
			};
			
			model.m_beforeRate = new RatingModel();
			model.m_beforeRate.SetDummy(1);
			// Set after SetDummy so that this point overrides whatever SetDummy assigned.
			model.m_beforeRate.point = 80;

			model.m_afterRate = new RatingModel();
			model.m_afterRate.SetDummy(1);
			model.m_afterRate.point = 110;

			return model;
		}
	}

	/// <summary>
	/// Index 0 is treated as the left team and 1 as the right; ElementAtOrDefault yields the
	/// default value for a missing team, and a null m_teams makes it throw.
	/// </summary>
	static class FinishTeamMultiModelExtensions
	{
		public static FinishTeamModel GetLeftTeam( this FinishTeamMultiModel finish )
		{
			return finish.m_teams.ElementAtOrDefault( 0 );
		}

		public static FinishTeamModel GetRightTeam( this FinishTeamMultiModel finish )
		{
			return finish.m_teams.ElementAtOrDefault( 1 );
		}

		public static bool IsLeftTeamWin( this FinishTeamMultiModel finish )
		{
			// Strictly greater, so 120 against 100 is a left win, while 100 against 100 returns
			// false here and true from IsDraw.
			return GetLeftTeam( finish ).totalPoint > GetRightTeam( finish ).totalPoint;
		}

		public static bool IsDraw( this FinishTeamMultiModel finish )
		{
			return GetLeftTeam( finish ).totalPoint == GetRightTeam( finish ).totalPoint;
		}
	}
}
