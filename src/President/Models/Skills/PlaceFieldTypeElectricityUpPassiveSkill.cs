/*
 * Registers the flat electricity-up skill, which reports its parameter rounded by Round.ToInt as a
 * positive electricity value, leaving the rate zero.
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 配置時に指定した豆電球を電力値を増減する（+）
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_ENERGY_ELECTRIC_COUNT_UP)]
	public class PlaceFieldTypeElectricityUpPassiveSkill : PlaceFieldTypeElectricityPassiveSkill
	{
		public override int GetElectricityValue()
		{
			return Round.ToInt(skillParam.value);
		}	
	}
}
