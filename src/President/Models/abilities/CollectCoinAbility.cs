/*
 * Registered under COLLECT_COIN, this ability only carries an empty serialized param and inherits
 * all its behaviour from AttackerAbility.
 */
using President.Models.Defs;
using UnityEngine;

namespace President.Models.abilities
{
	[SubClass(AbilityType.COLLECT_COIN)]
	public class CollectCoinAbility : AttackerAbility
	{
		[SerializableField("param", "パラメーター")]
		[TemporaryOptional]
		protected AbilityParam m_param = new AbilityParam();
		
		public CollectCoinAbility()
		{
		}

		public AbilityParam param
		{
			get
			{
				return m_param;
			}
		}

		public class AbilityParam {
			// ない
		}
	}
}
