/*
 * Registers the skill that releases active effects; this class only holds its serialized parameter
 * and returns it through the skillParam override.
 */
using System.Xml.Serialization;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// アクティブ効果を解除する
	/// </summary>
	[SubClass(PassiveSkillType.RELEASE_ACTIVE_SKILL)]
	[StaticSerializable]
	public class ReleaseActiveSkillPassiveSkill : BuildingPassiveSkill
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
