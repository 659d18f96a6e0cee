/*
 * Groups attacker models by the defenseType of their def into two maps, one for models whose
 * IsDefender is false and one for the rest. Add and Remove are the
 * IndexableCollectionManager<AttackerModel>.Indexer overrides that keep these groups in step with
 * the collection, and GetAttacker and GetDefender read them back.
 */
using System.Collections.Generic;

namespace President.Models
{
    /// <summary>
    /// AttackerModelの拡張
    /// </summary>
    internal class DefenseTypeAttackerIndexer : IndexableCollectionManager<AttackerModel>.Indexer
    {
        /// <summary>
        /// Keyed by def.defenseType; each list keeps its models in the order they were added.
        /// </summary>
        private Dictionary<string, List<AttackerModel>> m_attacker = new Dictionary<string, List<AttackerModel>>();
        private Dictionary<string, List<AttackerModel>> m_defender = new Dictionary<string, List<AttackerModel>>();

        public DefenseTypeAttackerIndexer()
        {
        }

        public override void Add(AttackerModel model)
        {
            List<AttackerModel> target;
            // A list is created on the first Add for a defenseType, so a new key never fails;
            // adding the same model twice puts it in the list twice.
            if (model.IsDefender == false) {
                if (m_attacker.TryGetValue(model.def.defenseType, out target) == false) {
                    target = new List<AttackerModel>();
                    m_attacker.Add(model.def.defenseType, target);
                }
            }
            else {
                if (m_defender.TryGetValue(model.def.defenseType, out target) == false) {
                    target = new List<AttackerModel>();
                    m_defender.Add(model.def.defenseType, target);
                }
            }

            target.Add(model);
        }

        public override void Remove(AttackerModel model)
        {
            List<AttackerModel> target;
            if (model.IsDefender == false) {
                // The lookup uses the model's current defenseType and IsDefender; a model missing
                // from that list is left as it is and nothing throws.
                if (m_attacker.TryGetValue(model.def.defenseType, out target)) {
                    target.Remove(model);
                }
            }
            else {
                if (m_defender.TryGetValue(model.def.defenseType, out target)) {
                    target.Remove(model);
                }
            }
        }

        /// <summary>
        /// Hands back the stored list itself, creating and storing an empty one for an unknown
        /// type, so later Adds and any caller edits show up in that same list.
        /// </summary>
        public List<AttackerModel> GetAttacker(string defenseType)
        {
            List<AttackerModel> value = null;
            if (m_attacker.TryGetValue(defenseType, out value) == false) {
                value = new List<AttackerModel>();
                m_attacker.Add(defenseType, value);
            }

            return value;
        }

        public List<AttackerModel> GetDefender(string defenseType)
        {
            List<AttackerModel> value = null;
            if (m_defender.TryGetValue(defenseType, out value) == false) {
                value = new List<AttackerModel>();
                m_defender.Add(defenseType, value);
            }

            return value;
        }
    }
}
