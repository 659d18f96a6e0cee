/*
 * Pairs a mob definition reference with a count; mob resolves the reference through its Value on
 * each access.
 */
using President.Models.Defs;

namespace President.Models
{
    public class PopulationLevelMobModel
    {
        [SerializableField("mobId")]
        Def<MobDef>.Ref m_mob;

        public MobDef mob { get { return m_mob.Value; } }

        [SerializableField("count")]
        XorInt m_count;

        public int count { get { return m_count; } }
    }
}
