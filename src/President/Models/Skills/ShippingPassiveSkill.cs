/*
 * Defines the shipping skill, whose serialized parameter is a ShippingParam carrying an optional
 * truck mob reference and a panel name; the same object is returned as a plain SkillParam for
 * generic callers and as ShippingParam for shipping-specific ones.
 */
using System.Xml.Serialization;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 流通スキル
	/// </summary>
	[SubClass(PassiveSkillType.SHIPPING)]
	[StaticSerializable]
	public class ShippingPassiveSkill : BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected ShippingParam	m_skillParam;
		
		public override SkillParam skillParam
		{
			get
			{
				return this.m_skillParam;	
			}
		}
		
		public ShippingParam shippingParam
		{
			get
			{
				return this.m_skillParam;	
			}
		}
		
		public class ShippingParam : SkillParam
		{
			[SerializableField("mobId", "トラックモブ")]
			[Optional]
			public Def<MobDef>.Ref	m_mobId = null;
			
			[SerializableField("panel", "パネル名")]
			[Optional]
			public string	m_panelName = "ShippingPanel";
			
			public string panelName
			{
				get
				{
					return this.m_panelName;	
				}
			}
			
			public MobDef truckMob
			{
				get
				{
					// Gives null when no mob reference is set, since the field starts as null.
					return (m_mobId != null) ? m_mobId.Value : null;
				}
			}
		}
	}
}
