/*
 * Builds the rows of a ranking-reward screen from a reward response: an individual list and a team
 * list, each headed by a title row. Title rows are subclasses whose isTitle returns true, and
 * every getter checks isTitle first, so their null models are never read. Team rows pair each win
 * tier with the lose tier of the same minRank. OnChangeTarget flips which list the view shows and
 * marks the model dirty. Reward rows split coin and gold out of each tier's reward list and wrap
 * the remaining rewards as item rows, whose amounts are read for the session's current user.
 */
using System.Collections.Generic;
using System.Linq;
using static President.Models.Apis.RankingReward;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	public class PlayerRankingRewardViewModel : ViewModel
	{
		/// <summary>
		/// Read through showTeamResult; false shows the individual list, and only OnChangeTarget
		/// changes it.
		/// </summary>
		public bool m_showTeamResult = false;
		private readonly Response m_model;
		public PlayerRankingRewardViewModel( Response model )
		{
			m_model = model;
		}
		
		public bool showTeamResult
		{
			get{ return m_showTeamResult; }
		}
		
		/// <summary>
		/// A fresh sequence of new row objects is built on each read; the title row always comes
		/// first, followed by one row per entry of indivisualRewards in their order.
		/// </summary>
		public IEnumerable<RewardDataViewModel> rewards
		{
			get{
				return new TitleViewModel[]{
					new TitleViewModel()
				}.Concat<RewardDataViewModel>( m_model.indivisualRewards
					.Select( x => new RewardDataViewModel( x ) ) );
			}
		}
		
		/// <summary>
		/// GroupJoin keeps every win tier in order and attaches the first lose tier with the same
		/// minRank value, or null. Example: win minRanks 1, 2, 4 and lose minRanks 1, 4 give rows
		/// (1, lose 1), (2, null), (4, lose 4); a lose tier without a matching win tier gets no
		/// row.
		/// </summary>
		public IEnumerable<TeamRewardDataViewModel> teamRewards
		{
			get{
				return new TeamTitleViewModel[]{
					new TeamTitleViewModel()
				}.Concat<TeamRewardDataViewModel>( m_model.winTeamRewards
					.GroupJoin( m_model.loseTeamRewards , x => x.minRank.value , y => y.minRank.value , (x,y) => new TeamRewardDataViewModel( x , y.FirstOrDefault() ) ) );
			}
		}
		
		public void OnChangeTarget()
		{
			m_showTeamResult = !m_showTeamResult;
			// SetDirty lets the bound view redraw with the other list.
			SetDirty();
		}
		
		public class RewardDataViewModel : ViewModel
		{
			private readonly RankingRewardModel m_model;
			
			public RewardDataViewModel( RankingRewardModel model )
			{
				m_model = model;
			}
			
			public virtual bool isTitle
			{
				get{ return false; }
			}
			
			public bool is1st
			{
				get{ return isTitle ? false : m_model.maxRank.value == 1; }
			}
			
			public bool is2nd
			{
				get{ return isTitle ? false : m_model.maxRank.value == 2; }
			}
			
			public bool is3rd
			{
				get{ return isTitle ? false : m_model.maxRank.value == 3; }
			}
			
			public bool hasCoin
			{
				get{ return isTitle ? false : m_model.rewards.Any( r => r is CoinReward ); }
			}
			
			public int coin
			{
				// Amount of the first coin reward for the current user; hasCoin tells whether one
				// exists.
				get{ return isTitle ? 0 : m_model.rewards.FirstOrDefault( r => r is CoinReward ).GetAmount( Session.current.user ); }
			}
			
			public bool hasGold
			{
				get{ return isTitle ? false : m_model.rewards.Any( r => r is GoldReward ); }
			}
			
			public int gold
			{
				get{ return isTitle ? 0 : m_model.rewards.FirstOrDefault( r => r is GoldReward ).GetAmount( Session.current.user ); }
			}
			
			public string rankText
			{
				get{
					if( isTitle ){ return string.Empty; }
					// A single-rank tier shows one suffixed number; a range such as minRank 4,
					// maxRank 10 shows both suffixed numbers joined by a hyphen.
					if( m_model.minRank.value == m_model.maxRank.value )
					{
						return m_model.minRank + LanguageHelper.GetNumberSuffix( m_model.minRank );
					}else{
						return m_model.minRank + LanguageHelper.GetNumberSuffix( m_model.minRank ) + "-" + m_model.maxRank + LanguageHelper.GetNumberSuffix( m_model.maxRank );
					}
				}
			}

			public IEnumerable<RewardItemViewModel> rewardItems
			{
				get
				{
					if( isTitle ){ return null; }
					// Everything that is neither coin nor gold becomes an item row, so coin and
					// gold appear only through their own properties.
					return m_model.rewards.Where( r => !( r is CoinReward || r is GoldReward ) ).Select( x => new RewardItemViewModel( x ) );
				}
			}

			public bool hasItem
			{
				get
				{
					// The isTitle check comes first because rewardItems is null for a title row.
					return isTitle ? false : rewardItems.Any();
				}
			}
			
		}
		
		public class TitleViewModel : RewardDataViewModel
		{
			/// <summary>
			/// The null model is never read: isTitle is true, and each getter returns its default
			/// before touching the model.
			/// </summary>
			public TitleViewModel() : base( null ){}
			public override bool isTitle
			{
				get{ return true; }
			}
		}
		
		public class TeamRewardDataViewModel : ViewModel
		{
			private readonly RankingRewardModel m_winReward;
			private readonly RankingRewardModel m_loseReward;
			public TeamRewardDataViewModel( RankingRewardModel winReward , RankingRewardModel loseReward )
			{
				m_winReward = winReward;
				m_loseReward = loseReward;
			}
			
			public virtual bool isTitle
			{
				get{ return false; }
			}
			
			public bool is1st
			{
				// Rank badges and rankText of a team row come from the win tier alone.
				get{ return isTitle ? false : m_winReward.maxRank.value == 1; }
			}
			
			public bool is2nd
			{
				get{ return isTitle ? false : m_winReward.maxRank.value == 2; }
			}
			
			public bool is3rd
			{
				get{ return isTitle ? false : m_winReward.maxRank.value == 3; }
			}
			
			public int winCoin
			{
				get{
					return isTitle ? 0 : m_winReward.rewards.FirstOrDefault( r => r is CoinReward ).GetAmount( Session.current.user );
				}
			}
			public int loseCoin
			{
				get{
					// The lose reward can be null for an unmatched win tier, so check it before
					// reading loseCoin or loseRewardItems; hasLoseCoin and hasLoseItem are false for it.
					return isTitle ? 0 : m_loseReward.rewards.FirstOrDefault( r => r is CoinReward ).GetAmount( Session.current.user );
				}
			}

			public bool hasWinCoin
			{
				get{
					return isTitle ? false : m_winReward.rewards.Any( r => r is CoinReward );
				}
			}
			public bool hasLoseCoin
			{
				get{ 
					// m_loseReward is null when GroupJoin found no lose tier with the same
					// minRank.
					return ( isTitle || m_loseReward == null ) ? false : m_loseReward.rewards.Any( r => r is CoinReward );
				}
			}
			public string rankText
			{
				get{
					if( isTitle ){ return string.Empty;}
					if( m_winReward.minRank.value == m_winReward.maxRank.value )
					{
						return m_winReward.minRank + LanguageHelper.GetNumberSuffix( m_winReward.minRank );
					}else{
						return m_winReward.minRank + LanguageHelper.GetNumberSuffix( m_winReward.minRank ) + "-" +
								m_winReward.maxRank + LanguageHelper.GetNumberSuffix( m_winReward.maxRank );
					}
				}
			}
			
			public IEnumerable<RewardItemViewModel> winRewardItems
			{
				get
				{
					if( isTitle ){ return null; }
					return m_winReward.rewards.Where( r => !( r is CoinReward || r is GoldReward ) ).Select( x => new RewardItemViewModel( x ) );
				}
			}

			public bool hasWinItem
			{
				get
				{
					return isTitle ? false : winRewardItems.Any();
				}
			}
			
			public IEnumerable<RewardItemViewModel> loseRewardItems
			{
				get
				{
					if( isTitle ){ return null; }
					return m_loseReward.rewards.Where( r => !( r is CoinReward || r is GoldReward ) ).Select( x => new RewardItemViewModel( x ) );
				}
			}

			public bool hasLoseItem
			{
				get
				{
					return ( isTitle || m_loseReward == null ) ? false : loseRewardItems.Any();
				}
			}
		}
		
		public class TeamTitleViewModel : TeamRewardDataViewModel
		{
			public TeamTitleViewModel() : base( null , null ){}
			public override bool isTitle
			{
				get{ return true; }
			}
		}
		
		public class RewardItemViewModel : ViewModel
		{
			private readonly Reward m_model;
			
			public RewardItemViewModel( Reward reward )
			{
				m_model = reward;
			}
			
			public SpriteRepresentation icon
			{
				get{ return m_model.GetIcon(); }
			}

			public int amount
			{
				get{ return m_model.GetAmount( Session.current.user ); }
			}
		}
	}
}
