/*
 * Base for the electricity skills; it holds their SkillParam and declares GetEffectElectricValue,
 * which subclasses override to turn a base power into a signed change.
 */
using UnityEngine;
using Message;

namespace President.Models.Skills
{
	public abstract class EnergyElectricPassiveSkill : President.Models.Defs.BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected President.Models.Defs.BuildingPassiveSkill.SkillParam m_skillParam;
		protected EnergyElectricPassiveSkill() : base(){}
		public override President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return m_skillParam;}}
		/// <summary>
		/// The default of 0 means a subclass that does not override this contributes no change,
		/// whatever basePower is.
		/// </summary>
		public virtual int GetEffectElectricValue(int basePower){ return 0; }
	}
}
