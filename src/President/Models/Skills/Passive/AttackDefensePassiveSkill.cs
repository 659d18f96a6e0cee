/*
 * Non-abstract base for defense-building skills; its skillParam returns null unless a subclass
 * overrides it.
 */
namespace President.Models.Skills.Passive
{
	/// <summary>
	/// 防衛施設
	/// </summary>
	public class AttackDefensePassiveSkill : global::President.Models.Defs.BuildingPassiveSkill
	{
		public override global::President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return null; } }
	}
}
