/*
 * Base for the water skills; it holds their SkillParam and declares GetEffectWaterValue, which
 * subclasses override to turn a base water amount into a signed change.
 */
using UnityEngine;
using Message;

namespace President.Models.Skills
{
	public abstract class EnergyWaterPassiveSkill : President.Models.Defs.BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected President.Models.Defs.BuildingPassiveSkill.SkillParam m_skillParam;
		protected EnergyWaterPassiveSkill() : base(){}
		public override President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return m_skillParam;}}
		/// <summary>
		/// Returning 0 by default means a water skill without an override leaves the water amount
		/// unchanged.
		/// </summary>
		public virtual int GetEffectWaterValue(int baseWater){ return 0; }
	}
}
