/*
 * Indexes items flagged as attackers, passing that test to ItemIndexer as its filter.
 */
using President.Models.Defs;
using Core;

namespace President.Models
{
    public class AttackerIndexer : ItemIndexer
    {
        public AttackerIndexer() : base(Cond) {}
        static bool Cond(ItemModel item) { return item.isAttacker; }
    }
}
