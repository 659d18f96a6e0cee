/*
 * Maintains the AttackerModel collection with two indexers handed to IndexableCollectionManager
 * through GetIndexers. One indexer counts how many models target each hash. The other groups
 * models by defense type, keeping non-defenders and defenders apart. GetTargetBuilding uses the
 * target counts to spread models across buildings by penalising ones already targeted. Subscribers
 * are notified only through Emit, which goes through SafeInvoke.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using President.Models.Defs;

namespace President.Models
{
	internal class AttackerTargetCounter : IndexableCollectionManager<AttackerModel>.Indexer
	{
		Dictionary<string, int> m_counter = new Dictionary<string, int>();
		Dictionary<string, string> m_reference = new Dictionary<string, string>();

		public override void Add(AttackerModel model)
		{
			var hash = model.GetTargetHash();
			// The target hash is remembered per model hash, so Remove decrements the same counter
			// even if the model's target has changed since it was added.
			m_reference[model.hash] = hash;
			var count = 0;
			// TryGetValue leaves count at 0 for a new target, so the first model stores 1.
			m_counter.TryGetValue(hash, out count);
			m_counter[hash] = count + 1;
		}

		public override void Remove(AttackerModel model)
		{
			var hash = m_reference[model.hash];
			m_reference.Remove(model.hash);
			// Counters are decremented but never deleted, so a target with no remaining models
			// reads 0.
			--m_counter[hash];
		}

		public int Get(string target)
		{
			var count = 0;
			m_counter.TryGetValue(target, out count);
			return count;
		}
	}

	internal class AttackerDefenseTypeIndexer : IndexableCollectionManager<AttackerModel>.Indexer
	{
		Dictionary<string, List<AttackerModel>> m_attacker = new Dictionary<string, List<AttackerModel>>();
		Dictionary<string, List<AttackerModel>> m_defender = new Dictionary<string, List<AttackerModel>>();
		
		public override void Add(AttackerModel model)
		{
			List<AttackerModel> list;
			// Defenders and non-defenders go into separate maps keyed by def.defenseType, and each
			// list is created on first use.
			if (!model.IsDefender)
			{
				if (!m_attacker.TryGetValue(model.def.defenseType, out list))
				{
					list = new List<AttackerModel>();
					m_attacker.Add(model.def.defenseType, list);
				}
			}
			else
			{
				if (!m_defender.TryGetValue(model.def.defenseType, out list))
				{
					list = new List<AttackerModel>();
					m_defender.Add(model.def.defenseType, list);
				}
			}

			list.Add(model);
		}

		public override void Remove(AttackerModel model)
		{
			List<AttackerModel> list;

			if (!model.IsDefender)
			{
				if (m_attacker.TryGetValue(model.def.defenseType, out list))
				{
					list.Remove(model);
				}
			}
			else
			{
				if (m_defender.TryGetValue(model.def.defenseType, out list))
				{
					list.Remove(model);
				}
			}
		}

		public List<AttackerModel> GetAttacker(string defenseType)
		{
			List<AttackerModel> list;
			// A missing defense type gets an empty list stored in the map, so callers hold the
			// same live list that later Add and Remove calls change.
			if (!m_attacker.TryGetValue(defenseType, out list))
			{
				list = new List<AttackerModel>();
				m_attacker.Add(defenseType, list);
			}
			return list;
		}

		public List<AttackerModel> GetDefender(string defenseType)
		{
			List<AttackerModel> list;
			if (!m_defender.TryGetValue(defenseType, out list))
			{
				list = new List<AttackerModel>();
				m_defender.Add(defenseType, list);
			}
			return list;
		}
	}

	public class Attackers : IndexableCollectionManager<AttackerModel>
	{
		private AttackerTargetCounter m_targetCounter = new AttackerTargetCounter();
		private AttackerDefenseTypeIndexer m_defenseTypeIndexer = new AttackerDefenseTypeIndexer();

		public class Event
		{
			public Event(EventType type, AttackerModel attacker = null)
			{
				this.type = type;
				this.attacker = attacker;
			}

			public EventType type { get; private set; }
			public AttackerModel attacker { get; private set; }
		}

		public enum EventType
		{
			CREATE,
		}

		private System.Action<Event> m_onEvent = (x) => { };

		public event System.Action<Event> OnEvent
		{
			add
			{
				m_onEvent += value;
			}

			remove
			{
				m_onEvent -= value;
			}
		}

		public int GetTargetCount(IHasHash element)
		{
			return m_targetCounter.Get(element.hash);
		}

		public List<AttackerModel> GetDefenceTypeAttackers(string defenceType)
		{
			return m_defenseTypeIndexer.GetAttacker(defenceType);
		}

		public List<AttackerModel> GetDefenceTypeDefenders(string defenceType)
		{
			return m_defenseTypeIndexer.GetDefender(defenceType);
		}

		protected override IEnumerable<Indexer> GetIndexers()
		{
			yield return m_targetCounter;
			yield return m_defenseTypeIndexer;
		}

		public void Emit(EventType type, AttackerModel attacker = null)
		{
			Core.SafeInvokeExtensions.SafeInvoke(m_onEvent, new Event(type, attacker));
		}

		public static BuildingModel GetTargetBuilding(President.Models.IHasTeamId team, AttackerDef attacker, Vector2 pos, Buildings buildings)
		{
			// For this ability type, the first choice is a supporting building of the team's first
			// defense building that can defend this defense type. That supporting building must
			// have hp above zero and an attackable type listed by the def.
			if (AttackerLevelDef.GetDefault(attacker).ability is President.Models.abilities.AttackAroundDefenseBuildingAbility)
			{
				var mainBuilding = buildings.defenseBuildings[team.teamId].Where(x => x.CanDefense(new string[] { attacker.defenseType })).FirstOrDefault();

				if (null != mainBuilding)
				{
					var suppotingBuilding = mainBuilding.supportings.Where(x => x.hp > 0).Where(x => attacker.attackableBuildingTypes.Contains(x.GetAttackableType())).FirstOrDefault();

					if (null != suppotingBuilding)
					{
						return suppotingBuilding;
					}
				}
			}
			// Otherwise each attackable building scores its distance from pos plus its target
			// count times targetingMultiplier. For example, distance 5 with 2 targeters and a
			// multiplier of 3 scores 11, which loses to an untargeted building at distance 10.
			var buildinglist = buildings.attackables[team].GetAttackableBuildings(new[] { attacker }).ToList<BuildingModel>();
			return buildinglist.MinOrDefault(x => (x.pos - pos).magnitude + Session.current.attackers.GetTargetCount(x) * attacker.targetingMultiplier);
		}

		public static BuildingModel GetTargetBuildingAtPos(Vector2 pos, Buildings buildings)
		{
			// Returns whatever building the collision map holds at pos.
			return buildings.collisionMap.GetFast(pos);
		}
	}
}
