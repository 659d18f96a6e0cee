/*
 * Adds the raw skill parameter to the running supply rate, unrounded, and leaves the flat value
 * alone; a rate of 10 with parameter 5 becomes 15.
 */
using System.Xml.Serialization;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 人の転送量を増減させるパッシブスキル（%+）
	/// </summary>
	[SubClass(PassiveSkillType.SEND_PEOPLE_PERSENT_UP)]
	[StaticSerializable]
	public class SendPeoplePersentUpPassiveSkill : SendPeoplePassiveSkill
	{
		public override void ManipulatePeopleSupply(ref int changedValue, ref float changedValueRate)
		{
			changedValueRate = changedValueRate + skillParam.value;
		}
	}
}
