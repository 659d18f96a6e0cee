/*
 * Lowers the flat people-supply value by the skill parameter and leaves the rate untouched.
 */
using System.Xml.Serialization;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 人の転送量を増減させるパッシブスキル（−）
	/// </summary>
	[SubClass(PassiveSkillType.SEND_PEOPLE_DOWN)]
	[StaticSerializable]
	public class SendPeopleDownPassiveSkill : SendPeoplePassiveSkill
	{
		public override void ManipulatePeopleSupply(ref int changedValue, ref float changedValueRate)
		{
			// The cast truncates toward zero, so a parameter of 2.9 subtracts 2.
			changedValue = changedValue - (int)skillParam.value;	
		}
	}
}
