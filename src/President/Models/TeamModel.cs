/*
 * Team record holding an id, a translated name, member references and a level, plus static helpers
 * that answer rank, level, population, flag and name queries for a user. Each helper checks
 * Session.current.isTeamMulti. In team play it looks the team up in Session.current.teams;
 * otherwise it falls back to the user's own values. The population and flag helpers return -1 when
 * no team is found.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;
using System.Linq;
using System;

namespace President.Models
{
	public class TeamModel : ILockable, IHasHash, IHasRank, IHasTeamId
	{
		[SerializableField("teamId")]
		protected XorInt m_id = 0;
		
		[SerializableField("name")]
		protected TranslateModel m_name;
		
		[SerializableField("userIds")]
		protected List<Users.Ref> m_users = new List<Users.Ref>();
		
		[SerializableField("level"), TemporaryOptional]
		protected TeamLevelDef.Ref m_level = new TeamLevelDef.Ref(1);
		
		private int m_rank;
		
		private Locker m_locker = new Locker();

		static Logger s_logger = new Logger("ingame.model.team");
		
		/// <summary>
		/// Shared default instance; its id stays 0, which equals InvalidTeamId.
		/// </summary>
		public static readonly TeamModel empty = new TeamModel();
		public static readonly int InvalidTeamId = 0;

		public TeamModel() {}
		
		/// <summary>
		/// Builds a team whose name is its id as text, so team 5 is named "5".
		/// </summary>
		public TeamModel(IHasTeamId hasTeam)
		{
			id = hasTeam.teamId;
			
			m_name = new TranslateModel(id.ToString());
		}
		
		Locker ILockable.locker { get { return m_locker; } }
		int IHasTeamId.teamId { get { return id; } }
		string IHasHash.hash { get { return id.ToString(); } }
		
		public int id { get { return m_id; } set { m_id = value; } }
		
		public List<Users.Ref> users { get { return m_users; } }
		
		public TeamLevelDef level { get { return m_level.Value; } set { m_level = value.Reference; } }
		public string name { get { return m_name; } }
		/// <summary>
		/// Uses the first member's building colour; First throws when the team has no members.
		/// </summary>
		public Color color { get { return Session.current.RetrieveUser(users.First().id).buildingColor.color; } }
		
		public int rank
		{
			get { return m_rank; }
			set
			{
				if (m_rank == value)
				{
					return;
				}
				
				m_rank = value;
			}
		}
		
		public void AddUser(UserModel user)
		{
			m_users.Add(new Users.Ref(user));
		}
		
		public static int GetRank(UserModel user)
		{
			// In team play this returns the team's summed population, not the user's rank field.
			if (Session.current.isTeamMulti)
			{
				return GetCurrentPeople(user);
			}
			else
			{
				return user.rank;
			}
		}
		
		public static LevelDef GetCurrentLevel(UserModel user)
		{
			if (Session.current.isTeamMulti)
			{
				return user.GetTeam().level.ToLevel();
			}
			else
			{
				return user.level;
			}
		}
		
		public static int GetCurrentPeople(UserModel user)
		{
			if (Session.current.isTeamMulti)
			{
				// The cast selects the IHasTeamId overload; without it, overload resolution would
				// pick this same method and it would recurse.
				return GetCurrentPeople((IHasTeamId)user);
			}
			else
			{
				return user.population.currentPeople;
			}
		}
		
		public static int GetCurrentPeople(IHasTeamId hasTeamId)
		{
			var team = Session.current.teams.Get(hasTeamId);
			if (team == null)
			{
				return -1;
			}
			
			// Sums every member's current people, so members with 120 and 80 give 200.
			var users = team.users.Select(x => x.GetValue(Session.current));
			int result = 0;
			
			foreach (var user in users)
			{
				result += user.population.currentPeople;
			}
			
			return result;
		}
		
		public static int GetFlagCount(IHasTeamId hasTeamId)
		{
			var team = Session.current.teams.Get(hasTeamId);
			if (team == null)
			{
				return -1;
			}
			
			// Counting starts from the first member and keeps only buildings whose owner
			// IsSameUserOrTeam with that member, across every building type marked as a flag.
			var user = team.users.ElementAtOrDefault(0).GetValue(Session.current);
			int flagCount = 0;
			
			foreach (var buildingTypeDef in Def<BuildingTypeDef>.GetAll())
			{
				if (buildingTypeDef.isFlag)
				{
					var buildings = user.buildings.teamBuildingTypes[user].Get(buildingTypeDef);
					if (buildings != null)
					{
						flagCount += buildings.Where(x => x.user.IsSameUserOrTeam(user)).Count();
					}
				}
			}
			
			return flagCount;
		}
		
		public static string GetTeamName(UserModel user)
		{
			if (Session.current.isTeamMulti)
			{
				return Session.current.teams.Get(user).name;
			}
			else
			{
				return user.name;
			}
		}
	}
}
