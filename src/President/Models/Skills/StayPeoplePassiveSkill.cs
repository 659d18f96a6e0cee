using System.Xml.Serialization;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 滞留スキル
	/// </summary>
	[SubClass(PassiveSkillType.STAY_PEOPLE)]
	[StaticSerializable]
	public class StayPeoplePassiveSkill : BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected SkillParam	m_skillParam;
		
		public override SkillParam skillParam
		{
			get
			{
				return this.m_skillParam;	
			}
		}
	}
}
