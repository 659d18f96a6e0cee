/*
 * Read-only wrapper around one happening mob entry: a mob definition reference, a type, a rate and
 * a count, each read from its attribute key.
 */
using President.Models.Defs;

namespace President.Models {
public class HappeningMobModel {
	[SerializableField("mobId")]
	Def<MobDef>.Ref m_mob;
	public MobDef mob {
		get {return m_mob.Value;}
	}

	[SerializableField("type")]
	HappeningMobType m_type;
	public HappeningMobType type {
		get {return m_type;}
	}

	[SerializableField("rate")]
	XorFloat m_rate;
	public float rate {
		get {return (float)m_rate;}
	}

	[SerializableField("count")]
	XorInt m_count;
	public int count {
		get {return (int)m_count;}
	}
}
}
