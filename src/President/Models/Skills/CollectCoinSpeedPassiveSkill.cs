/*
 * Abstract base for coin-collection-speed skills that stores a serialized SkillParam and returns
 * that same instance from skillParam.
 */
namespace President.Models.Skills
{
	public abstract class CollectCoinSpeedPassiveSkill : global::President.Models.Defs.BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected global::President.Models.Defs.BuildingPassiveSkill.SkillParam m_skillParam;
		
		public override global::President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return m_skillParam; } }
	}
}
