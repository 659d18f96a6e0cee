/*
 * Holds a user happening entry identified by its user happening id: the HappeningParamDef
 * reference, the start time, the random seed, three reward lists and a
 * HappeningModel.FriendReward. Members expose read access only. Values come from deserialization,
 * except that the int constructor sets the param reference alone. A Locker is exposed both as a
 * public field and through ILockable.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Rand = UnityEngine.Random;
using President.Models.Skills;
using President.Models.Defs;

namespace President.Models {
public class HappeningReservedModel : ILockable {
	[SerializableField("userHappeningId")]
	protected XorInt m_userHappeningId;
	public int userHappeningId { 
		get{ return (int)m_userHappeningId;}
	}

	[SerializableField("happeningParamId")]
	protected Def<HappeningParamDef>.Ref m_happening;
	public HappeningParamDef happening {
		get { return m_happening.Value; }
	}

	[SerializableField("startedAt")]
	protected DateTime m_startedAt;
	public DateTime startedAt {
		get { return m_startedAt; }
	}

	/* ハプニングのデフォルト報酬 */
	[OptionalAttribute]
	[SerializableField("rewards", "プレゼントボックス経由の報酬")]
	protected List<Reward> m_rewards;
	public List<Reward> rewards { get { return m_rewards; } }

	[OptionalAttribute]
	[SerializableField("dynamicRewards", "直接付与する報酬")]
	protected List<Reward> m_dynamicRewards = new List<Reward>();
	public List<Reward> dynamicRewards { get { return m_dynamicRewards; } }

	// (OPTIONAL)
	[OptionalAttribute]
	[SerializableField("preventionRewards")]
	protected List<Reward> m_preventionRewards;
	public List<Reward> preventionRewards { get { return m_preventionRewards; } }

	[SerializableField("friendReward")]
	[TemporaryOptional]
	protected HappeningModel.FriendReward m_friendReward = new HappeningModel.FriendReward();
	public HappeningModel.FriendReward friendReward {
		get{ return m_friendReward; }
	}

	[SerializableField("randSeed")]
	protected XorInt m_randSeed;
	public int randSeed {
		get { return (int)m_randSeed; }
	}

	//ハプニングの抽選を行ったかどうか
	public Locker locker = new Locker();
	Locker ILockable.locker {
		get { return locker; }
	}

	public HappeningReservedModel() {
	}

	/// <summary>
	/// Only the param reference is set here. The id, seed and startedAt keep their default values.
	/// </summary>
	public HappeningReservedModel(int happeningParamId) {
		m_happening = new Def<HappeningParamDef>.Ref(happeningParamId);
	}
}
}
