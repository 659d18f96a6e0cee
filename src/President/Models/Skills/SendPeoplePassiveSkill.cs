/*
 * Shared base for people-sending skills, holding the serialized parameter that each subclass reads
 * when it adjusts the supply value or rate.
 */
using System.Xml.Serialization;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 人材発送パッシブスキル
	/// </summary>
	public abstract class SendPeoplePassiveSkill : BuildingPassiveSkill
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
