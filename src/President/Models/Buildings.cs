/*
 * Groups building models by team id or user id so callers can fetch per-key lists or per-key
 * sub-indexers. The two list indexers keep only buildings that pass the predicate given at
 * construction, filing each under its key and in a flat collection. The two generic indexers hold
 * one T per key, create it on first use and pass Add and Remove through to it, so indexers can be
 * nested, for example with ThemeCounter as T. ThemeCounter counts buildings per theme id. Reading
 * a key through any indexer creates an empty entry for an unseen key, and no indexer can be used
 * after Dispose because its fields are set to null.
 */
using Core;
using System.Collections.Generic;
using System.Linq;
using System;

namespace President.Models
{
	public class TeamBuildingIndexer : IUserBuildingIndexer, IUserResolvable
	{
		/// <summary>
		/// Per-team lists keyed by team id; the getter below adds an empty list for an unseen team,
		/// so later reads hand back the same list object, which grows as buildings are added.
		/// </summary>
		private Dictionary<int, List<BuildingModel>> m_index = new Dictionary<int, List<BuildingModel>>();
		/// <summary>
		/// Every accepted building across all teams in insertion order; as a List, adding the same
		/// building twice keeps both copies.
		/// </summary>
		private List<BuildingModel> m_all = new List<BuildingModel>();
		/// <summary>
		/// Applied on both Add and Remove, so it must give the same answer for a building at
		/// removal as when it was added, or the building stays indexed.
		/// </summary>
		private Func<BuildingModel, bool> m_cond;

		public TeamBuildingIndexer(Func<BuildingModel, bool> cond)
		{
			m_cond = cond;
		}

		/// <summary>
		/// Clears then nulls every field, so any later call on this instance throws a
		/// NullReferenceException.
		/// </summary>
		public void Dispose()
		{
			m_all.Clear();
			m_index.Clear();
			m_all = null;
			m_index = null;
			m_cond = null;
		}

		/// <summary>
		/// Both user overloads cast to IHasTeamId and read teamId, so a user resolves to the team's
		/// list, shared by every member of that team.
		/// </summary>
		public List<BuildingModel> this[Users.Ref user]
		{
			get { return this[((IHasTeamId)user).teamId]; }
		}

		public List<BuildingModel> this[UserModel user]
		{
			get { return this[((IHasTeamId)user).teamId]; }
		}

		/// <summary>
		/// Reading an unknown team id inserts and returns a new empty list rather than null, so
		/// callers can enumerate without checks, but each read of a new id grows the dictionary.
		/// </summary>
		public List<BuildingModel> this[int teamId]
		{
			get
			{
				List<BuildingModel> list;
				if (!m_index.TryGetValue(teamId, out list))
				{
					var newList = new List<BuildingModel>();
					m_index[teamId] = newList;
					list = newList;
				}
				return list;
			}
		}

		/// <summary>
		/// Goes through the indexer, so a team with no buildings gives an empty result rather than
		/// failing.
		/// </summary>
		public IEnumerable<BuildingModel> Unlocked(Users.Ref user)
		{
			return this[user].Unlocked();
		}

		public IEnumerable<BuildingModel> Unlocked(UserModel user)
		{
			return this[user].Unlocked();
		}

		public IEnumerable<BuildingModel> Unlocked(int team)
		{
			return this[team].Unlocked();
		}

		/// <summary>
		/// Returns the live internal list, not a copy, so changes the caller makes show up in the
		/// index.
		/// </summary>
		public List<BuildingModel> GetAll()
		{
			return m_all;
		}

		/// <summary>
		/// Buildings failing the filter are ignored; accepted ones are filed under their owner's
		/// team id and appended to the flat list.
		/// </summary>
		public void Add(BuildingModel building)
		{
			if (m_cond(building))
			{
				List<BuildingModel> list = null;
				if (!m_index.TryGetValue(((IHasTeamId)building.user).teamId, out list))
				{
					list = new List<BuildingModel>();
					m_index[((IHasTeamId)building.user).teamId] = list;
				}

				list.Add(building);
				m_all.Add(building);
			}
		}

		public void Remove(BuildingModel building)
		{
			if (m_cond(building))
			{
				var list = m_index[((IHasTeamId)building.user).teamId];

				list.Remove(building);
				m_all.Remove(building);
			}
		}
	}

	/// <summary>
	/// Keeps a separate T per team id, stored as object and cast back with as; the new() constraint
	/// lets missing entries be created on demand.
	/// </summary>
	public class TeamBuildingIndexer<T> : IUserBuildingIndexer where T : class, IUserBuildingIndexer, new()
	{
		private Dictionary<int, object> m_indexers = new Dictionary<int, object>();

		public TeamBuildingIndexer()
		{
		}

		/// <summary>
		/// Disposes each per-team T before clearing the map, so nested indexers release their own
		/// data too.
		/// </summary>
		public void Dispose()
		{
			foreach (var value in m_indexers.Values)
			{
				var indexer = value as T;
				indexer.Dispose();
			}

			m_indexers.Clear();
			m_indexers = null;
		}

		/// <summary>
		/// Creates the team's T on first use and hands the building to it; no filtering happens
		/// here, so any filter lives in T.
		/// </summary>
		public void Add(BuildingModel building)
		{
			object indexer = null;
			if (!m_indexers.TryGetValue(((IHasTeamId)building.user).teamId, out indexer))
			{
				indexer = new T();
				m_indexers[((IHasTeamId)building.user).teamId] = indexer;
			}

			var typedIndexer = indexer as T;
			typedIndexer.Add(building);
		}

		public void Remove(BuildingModel building)
		{
			var indexer = m_indexers[((IHasTeamId)building.user).teamId];
			var typedIndexer = indexer as T;
			typedIndexer.Remove(building);
		}

		public T this[Users.Ref user]
		{
			get { return this[((IHasTeamId)user).teamId]; }
		}

		public T this[IHasTeamId team]
		{
			get { return this[team.teamId]; }
		}

		public T this[UserModel user]
		{
			get { return this[((IHasTeamId)user).teamId]; }
		}

		/// <summary>
		/// Same lazy creation as Add: reading an unseen team id stores and returns a fresh empty T.
		/// </summary>
		public T this[int teamId]
		{
			get
			{
				object indexer = null;
				if (!m_indexers.TryGetValue(teamId, out indexer))
				{
					var newIndexer = new T();
					m_indexers[teamId] = newIndexer;
					indexer = newIndexer;
				}

				return indexer as T;
			}
		}

		/// <summary>
		/// Yields lazily from the live dictionary, so reading an unseen id through the indexer
		/// while this is being enumerated adds a key mid-loop and the enumeration throws.
		/// </summary>
		public IEnumerable<T> GetAll()
		{
			foreach (var value in m_indexers.Values)
			{
				var typedValue = value as T;
				yield return typedValue;
			}
		}
	}

	/// <summary>
	/// A theme id is present as a key only while its count is above zero.
	/// </summary>
	public class ThemeCounter : IUserBuildingIndexer
	{
		private Dictionary<int, int> m_themeCounts = new Dictionary<int, int>();

		public ThemeCounter()
		{
		}

		public void Dispose()
		{
			m_themeCounts.Clear();
			m_themeCounts = null;
		}

		public void Add(BuildingModel model)
		{
			Add(model, +1);
		}

		public void Remove(BuildingModel model)
		{
			Add(model, -1);
		}

		/// <summary>
		/// Maps each counted theme id to its definition through Def&lt;ThemeDef&gt;.Get, redone on
		/// every enumeration.
		/// </summary>
		public IEnumerable<Models.Defs.ThemeDef> themes { get { return m_themeCounts.Keys.Select(x => Def<Models.Defs.ThemeDef>.Get(x)); } }

		public bool Contains(Defs.ThemeDef def)
		{
			return m_themeCounts.ContainsKey(def.id);
		}

		/// <summary>
		/// A missing id reads as 0. Example: one building of a theme gives 1; removing it gives 1 -
		/// 1 = 0, so the key is dropped and Contains turns false; removing a theme never added
		/// gives -1, which removes nothing.
		/// </summary>
		public void Add(BuildingModel model, int add)
		{
			var themeId = model.def.theme.id;
			int count;
			m_themeCounts.TryGetValue(themeId, out count);
			if (count + add <= 0)
			{
				m_themeCounts.Remove(themeId);
			}
			else
			{
				m_themeCounts[themeId] = count + add;
			}
		}
	}

	/// <summary>
	/// Same as the team list indexer but keyed by user id; the flat collection is a HashSet, so a
	/// building added twice appears once in GetAll while its user's list holds it twice.
	/// </summary>
	public class UserBuildingIndexer : IUserBuildingIndexer, IUserResolvable
	{
		private Dictionary<int, List<BuildingModel>> m_index = new Dictionary<int, List<BuildingModel>>();
		private HashSet<BuildingModel> m_all = new HashSet<BuildingModel>();
		private Func<BuildingModel, bool> m_cond;

		public UserBuildingIndexer(Func<BuildingModel, bool> cond)
		{
			m_cond = cond;
		}

		public void Dispose()
		{
			m_all.Clear();
			m_index.Clear();
			m_all = null;
			m_index = null;
			m_cond = null;
		}

		public List<BuildingModel> this[Users.Ref user]
		{
			get { return this[user.id]; }
		}

		public List<BuildingModel> this[UserModel user]
		{
			get { return this[user.id]; }
		}

		public List<BuildingModel> this[int userId]
		{
			get
			{
				List<BuildingModel> list;
				if (!m_index.TryGetValue(userId, out list))
				{
					var newList = new List<BuildingModel>();
					m_index[userId] = newList;
					list = newList;
				}
				return list;
			}
		}

		public IEnumerable<BuildingModel> Unlocked(Users.Ref user)
		{
			return this[user].Unlocked();
		}

		public IEnumerable<BuildingModel> Unlocked(UserModel user)
		{
			return this[user].Unlocked();
		}

		public IEnumerable<BuildingModel> Unlocked(int user)
		{
			return this[user].Unlocked();
		}

		/// <summary>
		/// Returns the live set; its enumeration order is the HashSet's, not insertion order.
		/// </summary>
		public IEnumerable<BuildingModel> GetAll()
		{
			return m_all;
		}

		public void Add(BuildingModel building)
		{
			if (m_cond(building))
			{
				List<BuildingModel> list = null;
				if (!m_index.TryGetValue(building.user.id, out list))
				{
					list = new List<BuildingModel>();
					m_index[building.user.id] = list;
				}

				list.Add(building);
				m_all.Add(building);
			}
		}

		public void Remove(BuildingModel building)
		{
			if (m_cond(building))
			{
				var list = m_index[building.user.id];

				list.Remove(building);
				m_all.Remove(building);
			}
		}
	}

	/// <summary>
	/// Per-user counterpart of the generic team indexer: one T per user id, created on first Add or
	/// first read.
	/// </summary>
	public class UserBuildingIndexer<T> : IUserBuildingIndexer where T : class, IUserBuildingIndexer, new()
	{
		private Dictionary<int, object> m_indexers = new Dictionary<int, object>();

		public UserBuildingIndexer()
		{
		}

		public void Dispose()
		{
			foreach (var value in m_indexers.Values)
			{
				var indexer = value as T;
				indexer.Dispose();
			}

			m_indexers.Clear();
			m_indexers = null;
		}

		public void Add(BuildingModel building)
		{
			object indexer = null;
			if (!m_indexers.TryGetValue(building.user.id, out indexer))
			{
				indexer = new T();
				m_indexers[building.user.id] = indexer;
			}

			var typedIndexer = indexer as T;
			typedIndexer.Add(building);
		}

		public void Remove(BuildingModel building)
		{
			var indexer = m_indexers[building.user.id];
			var typedIndexer = indexer as T;
			typedIndexer.Remove(building);
		}

		public T this[Users.Ref user]
		{
			get { return this[user.id]; }
		}

		public T this[UserModel user]
		{
			get { return this[user.id]; }
		}

		public T this[int userId]
		{
			get
			{
				object indexer = null;
				if (!m_indexers.TryGetValue(userId, out indexer))
				{
					var newIndexer = new T();
					m_indexers[userId] = newIndexer;
					indexer = newIndexer;
				}

				return indexer as T;
			}
		}

		public IEnumerable<T> GetAll()
		{
			foreach (var value in m_indexers.Values)
			{
				var typedValue = value as T;
				yield return typedValue;
			}
		}
	}
}
