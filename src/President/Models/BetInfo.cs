using System.Collections.Generic;

namespace President.Models
{
    /// <summary>
    /// Odds and actions are only read from serialized data and have no setters.
    /// </summary>
    public class BetInfo
    {
		/// <summary>
		/// 今日のアクション
		/// </summary>
		[SerializableField("actions")]protected List<PresidentAction> m_actions;

		/// <summary>
		/// 本日の1Team目のオッズを取得
		/// </summary>
		[SerializableField("team1Odds")]protected float m_team1Odds;

		/// <summary>
		/// 本日の2Team目のオッズを取得
		/// </summary>
		[SerializableField("team2Odds")]protected float m_team2Odds;
		
		/// <summary>
		/// 今日のアクション
		/// </summary>
		public List<PresidentAction> actions {
			get{ return m_actions; }
		}

		/// <summary>
		/// 本日の1Team目のオッズを取得
		/// </summary>
		public float team1Odds {
			get{ return m_team1Odds; }
		}

		/// <summary>
		/// 本日の2Team目のオッズを取得
		/// </summary>
		public float team2Odds {
			get{ return m_team2Odds; }
		}
    }
}
