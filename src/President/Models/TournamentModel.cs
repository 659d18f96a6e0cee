/*
 * Describes one tournament read from serialized fields, such as player count, team flag, timings,
 * schedule, party number and reward arrays, all exposed read-only. Extension methods classify a
 * model by its player count and team flag, or by whether a party number is present; each one
 * returns false for a null model.
 */
using UnityEngine;
using System;

namespace President.Models
{
	public class TournamentModel : IHasCompatibleVersion
	{
		[SerializableField("id")]
		private XorInt m_id;
		
		[SerializableField("name", "名前")]
		protected string m_name;
		
		/// <summary>
		/// <para>マッチング人数</para>
		/// </summary>
		[SerializableField("capacity", "マッチング人数")]
		protected XorInt m_maxPlayers;
		
		[SerializableField("isTeam", "チームマッチかどうか"), Optional]
		protected bool m_isTeam;
		
		[SerializableField("description", "説明")]
		protected string m_description;
		
		[SerializableField("coin", "軍資金")]
		protected XorInt m_coin;
		
		[SerializableField("standbyTime", "待機時間")]
		protected TimeSpan m_standbyTime;
		
		/// <summary>
		/// <para>制限時間</para>
		/// </summary>
		[SerializableField("time", "制限時間")]
		protected TimeSpan m_time;
		
		/// <summary>
		/// <para>進捗速度</para>
		/// <para>バトルの経過が速くなる</para>
		/// </summary>
		[SerializableField("timeScale", "進捗速度")]
		protected XorInt m_timeScale;
		
		/// <summary>
		/// <para>不可侵エリアのサイズ</para>
		/// </summary>
		[SerializableField("saftySize", "不可侵エリア")]
		protected XorInt m_saftySize;
		
		[SerializableField("fileName"), TemporaryOptional]
		protected string m_fileName;
		
		[SerializableField("startAt"), Optional]
		private DateTime m_startAt;
		
		[SerializableField("endAt"), Optional]
		private DateTime m_endAt;
		
		[SerializableField("partyNumber"), Optional]
		private string m_partyNumber;
		
		[SerializableField("instruction"), Optional]
		private string m_instructionKey;
		
		[SerializableField("rewards", "報酬")]
		private BattleRewardModel[] m_rewards;
		
		[SerializableField("friendMatchRewards", "友達とのマッチング時の報酬"), Optional]
		private BattleRewardModel[] m_friendMatchRewards;
		
		[SerializableField("acv", "最低限必要なバージョン"), TemporaryOptional]
		private XorInt m_compatibleVersion = 1;
		
		public int id { get { return m_id; } }
		
		public string name { get { return m_name; } }
		
		/// <summary>
		/// <para>最大プレイヤー数（参加上限人数）</para>
		/// </summary>
		public int maxPlayers { get { return m_maxPlayers; } }
		/// <summary>
		/// Read by Is3on3 and Is2on2; Is1on1 ignores it.
		/// </summary>
		public bool isTeam { get { return m_isTeam; } }
		public string description { get { return m_description; } }
		public int coin { get { return m_coin; } }
		
		/// <summary>
		/// <para>待機時間</para>
		/// </summary>
		public TimeSpan standbyTime { get { return m_standbyTime; } }
		public TimeSpan time { get { return m_time; } }
		public int timeScale { get { return m_timeScale; } }
		public int saftySize { get { return m_saftySize; } }
		public string fileName { get { return m_fileName; } }
		public DateTime startAt { get { return m_startAt; } }
		public DateTime endAt { get { return m_endAt; } }
		public string partyNumber { get { return m_partyNumber; } }
		public string instructionKey { get { return m_instructionKey; } }
		public BattleRewardModel[] rewards { get { return m_rewards; } }
		public BattleRewardModel[] friendMatchRewards { get { return m_friendMatchRewards; } }
		public int compatibleVersion { get { return m_compatibleVersion; } }
	}
	
	public static class TournamentModelExtensions
	{
		/// <summary>
		/// Checks only the player count, so a model with 2 players counts as 1-on-1 whatever isTeam
		/// says.
		/// </summary>
		public static bool Is1on1(this TournamentModel model)
		{
			if (model == null)
			{
				return false;
			}
			
			return (model.maxPlayers == 2);
		}
		
		/// <summary>
		/// Needs both six players and the team flag; six players without isTeam match none of the
		/// three size checks.
		/// </summary>
		public static bool Is3on3(this TournamentModel model)
		{
			if (model == null)
			{
				return false;
			}
			
			return (model.maxPlayers == 6 && model.isTeam == true);
		}
		
		/// <summary>
		/// Four players with isTeam false are not 2-on-2, and Is1on1 rejects them too.
		/// </summary>
		public static bool Is2on2(this TournamentModel model)
		{
			if (model == null)
			{
				return false;
			}
			
			return (model.maxPlayers == 4 && model.isTeam == true);
		}
		
		/// <summary>
		/// Any non-empty party number marks a friend match; a null or empty one does not.
		/// </summary>
		public static bool IsFriendMatch(this TournamentModel model)
		{
			if (model == null)
			{
				return false;
			}
			
			return !string.IsNullOrEmpty(model.partyNumber);
		}
	}
	
	/// <summary>
	/// Holds a single serialized status value.
	/// </summary>
	[Obsolete]
	public class TournamentStatusModel : ModelBase, IHasHash
	{
		[SerializableField("status")]
		private TournamentStatusType m_status;
		
		public TournamentStatusType status { get { return m_status; } }
	}
}
