/*
 * Registers the percent electricity-down skill, which reports its parameter rounded by Round.ToInt
 * and negated as the electricity rate.
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 配置時に指定した豆電球を電力値を増減する（%−）
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_ENERGY_ELECTRIC_PERSENT_DOWN)]
	public class PlaceFieldTypeElectricityPercentDownPassiveSkill : PlaceFieldTypeElectricityPassiveSkill
	{
		public override int GetElectricityRate()
		{
			return -Round.ToInt(skillParam.value);
		}	
	}
}
