/*
 * Counts how many attacker models aim at each target hash. Each model's target is recorded at Add,
 * so Remove decrements the same counter even if the model's target has changed since.
 */
using System.Collections.Generic;

namespace President.Models
{
    /// <summary>
    /// 攻撃ターゲットごとに攻撃キャラの数を数える
    /// </summary>
    internal class TargetCounter : IndexableCollectionManager<AttackerModel>.Indexer
    {
        private Dictionary<string, int> m_counter = new Dictionary<string, int>();
        private Dictionary<string, string> m_reference = new Dictionary<string, string>();

        public TargetCounter()
        {
        }

        public override void Add(AttackerModel model)
        {
            string target = model.GetTargetHash();
            m_reference[model.hash] = target;

            int value = 0;
            // A new target starts from 0, so its first Add stores 1.
            m_counter.TryGetValue(target, out value);
            m_counter[target] = value + 1;
        }

        public override void Remove(AttackerModel model)
        {
            // The model hash must have been added first; otherwise the indexer lookup throws
            // KeyNotFoundException.
            string target = m_reference[model.hash];
            m_reference.Remove(model.hash);
            m_counter[target]--;
        }

        public int Get(string target)
        {
            int value = 0;
            // An unknown target reads as 0.
            m_counter.TryGetValue(target, out value);
            return value;
        }
    }
}
