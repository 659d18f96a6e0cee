/*
 * Registered under DEFENCE, this ability has an empty param and no overrides, so all its behaviour
 * comes from AttackerAbility.
 */
using President.Models.Defs;
using UnityEngine;
using President.Grid;

namespace President.Models.abilities
{
	[SubClass(AbilityType.DEFENCE)]
	public class DefenderAbility : AttackerAbility
	{
		[SerializableField("param", "パラメーター")]
		[TemporaryOptional]
		protected AbilityParam m_param = new AbilityParam();
		
		public DefenderAbility()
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

		}
	}
}
