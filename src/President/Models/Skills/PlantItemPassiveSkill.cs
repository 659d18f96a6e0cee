/*
 * Defines the plant-item passive skill, which keeps its parameter in a serialized field returned
 * by skillParam and exposes the inherited m_description cast to string.
 */
using System.Xml.Serialization;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.PLANT_ITEM)]
	[StaticSerializable]
	public class PlantItemPassiveSkill : BuildingPassiveSkill, IHasDescriptionAttribute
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
		
		public string description
		{
			get
			{
				return (string)this.m_description;
			}
		}
	}
}
