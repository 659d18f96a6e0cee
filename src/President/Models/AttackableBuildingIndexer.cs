/*
 * Keeps sets of buildings that attackers can target, in two indexes. The first is keyed by the
 * attack type each building reports and holds only buildings with hp above zero. The second is
 * keyed by a coarse coin or item category and is filled only while a rival city is being prepared
 * for attack. Add and Remove maintain the first index, and the query methods report whether, how
 * many and which buildings an attacker's listed types can reach. Sets are created on demand, so
 * GetHashSet never returns null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using System;

namespace President.Models
{
    public class AttackableBuildingIndexer : IUserBuildingIndexer
    {
        /// <summary>
        /// Attack-type index. An entry appears on its first lookup, including lookups made by
        /// queries, and may stay empty.
        /// </summary>
        Dictionary<AttackerAttackableTypes, HashSet<BuildingModel>> m_dic = new Dictionary<AttackerAttackableTypes, HashSet<BuildingModel>>();

		public enum AttackableBuildingType {
			COIN = 0,
			ITEM = 1,
			NONE = 2,
		}

		/// <summary>
		/// Category index that Add fills only during the rival-city preparation window.
		/// GetAttackableBuildingsByType and GetAttackableBuildingsTotalCount read it.
		/// </summary>
		private Dictionary<AttackableBuildingType, HashSet<BuildingModel>> m_typeDic = new Dictionary<AttackableBuildingType, HashSet<BuildingModel>>();

        public AttackableBuildingIndexer()
        {
        }

        private HashSet<BuildingModel> GetHashSet(AttackerAttackableTypes id)
        {
            HashSet<BuildingModel> hashSet = null;

            if (m_dic.TryGetValue(id, out hashSet) == false)
            {
                hashSet = new HashSet<BuildingModel>();
                m_dic[id] = hashSet;
            }

            return hashSet;
        }

		private HashSet<BuildingModel> GetTypeHashSet(AttackableBuildingType id)
		{
			HashSet<BuildingModel> typeHashSet = null;

			if(m_typeDic.TryGetValue(id, out typeHashSet) == false) {
				typeHashSet = new HashSet<BuildingModel>();
				m_typeDic[id] = typeHashSet;
			}

			return typeHashSet;
		}

        public void Add(BuildingModel model)
        {
            // Buildings with no hp left are not indexed as targets.
            if(model.hp > 0)
            {
                var hashSet = GetHashSet(model.GetAttackableType());
                hashSet.Add(model);
            }

			AttackableBuildingType type = ConvertBuildingToType(model);
			// NONE buildings stay out of the category index. So does any building added outside a
			// rival city or after attack preparation has finished.
			if(type != AttackableBuildingType.NONE && Session.current.isRivalCity && Session.current.isPrepareAttackFinished == false) {
				HashSet<BuildingModel> typeHashSet = GetTypeHashSet (type);
				typeHashSet.Add (model);
				Debug.Log ("Added building " + model.buildingId.ToString() + " to " + type.ToString());
			}
        }

        public void Remove(BuildingModel model)
        {
            // HashSet.Remove returns false for a building that is not in the set, so calling this
            // for a building added with zero hp changes nothing.
            var hashSet = GetHashSet(model.GetAttackableType());
            hashSet.Remove(model);
        }

		public AttackableBuildingType ConvertBuildingToType(BuildingModel model) {
			// Coin takes priority: a building that both produces coin and generates items is
			// classed as COIN.
			if (model.buildingParam.CanProduceCoin () || model.buildingParam.GetPeopleCapacity() > 0 || model.IsHead()) {
				return AttackableBuildingType.COIN;
			}

			if (model.isGenerateItem) {
				return AttackableBuildingType.ITEM;
			}

			return AttackableBuildingType.NONE;
		}

        public bool HasAttackableBuildings(IEnumerable<AttackerDef> attackers)
        {
			// Stops at the first listed type whose set is not empty.
			foreach (var attacker in attackers) {
                foreach (var type in attacker.attackableBuildingTypes)
                {
					var hashSet = GetHashSet(type);
                    if (hashSet.Count > 0)
                        return true;
                }
            }

            return false;
        }

        public bool HasAttackableBuildings(AttackerAttackableTypes type)
        {
            var hashSet = GetHashSet(type);

            if (hashSet.Count <= 0)
                return false;

            return true;
        }

        public int GetAttackableBuildingsCount()
        {
            // Counts only the types listed in destroyCountBuildingTypes.
            return ConstantsDef.Instance.destroyCountBuildingTypes.Select(x => GetHashSet(x).Count).Sum();
        }

        public HashSet<BuildingModel> GetAttackableBuildings(IEnumerable<AttackerDef> attackers)
        {
            var arr = new HashSet<BuildingModel>();

            // The result holds the contents of the first non-empty set met in attacker-then-type
            // order. Empty sets before it add nothing, and sets after it are never merged in.
            foreach (var attacker in attackers) {
                foreach(var type in attacker.attackableBuildingTypes) {
                    var hashSet = GetHashSet(type);

                    foreach(var building in hashSet) {
                        arr.Add(building);
                    }

                    if (hashSet.Count > 0) {
                        return arr;
                    }
                }
            }
            return arr;
        }

		public HashSet<BuildingModel> GetAttackableBuildingsByType(AttackableBuildingType type) {
			HashSet<BuildingModel> ret = null;

			// Returns the live set rather than a copy, or null if no building of that category has
			// been added.
			if(m_typeDic.TryGetValue(type, out ret)) {
				return ret;
			}

			return null;
		}

		public int GetAttackableBuildingsTotalCount() {
			// Sums the set sizes across every category in the category index.
			return m_typeDic.Select(x => x.Value.Count).Sum();
		}

        public void Dispose()
        {

        }

    }
}
