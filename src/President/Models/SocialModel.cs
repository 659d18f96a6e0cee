/*
 * Holds the selected model id, cloth color id and skin color id as XorInt behind plain int
 * properties, plus a birth time that carries no serialization attribute.
 */
using System;
using System.Xml.Serialization;
using President.Models.Defs;

namespace President.Models
{
	public class SocialModel : ModelBase
	{
		/// <summary>
		/// Starts at 1 unless assigned, while both color ids start at zero.
		/// </summary>
		[SerializableField("id", "選択しているモデルID")]
		private XorInt	m_modelId = 1;
		
		[SerializableField("clothVariationNum", "選択しているカラーの種類")]
		private XorInt	m_colorId;
		
		[SerializableField("skinVariationNum", "選択しているカラーの種類")]
		private XorInt	m_colorSkinId;
		
		private DateTime	m_birth;
		
		public SocialModel()
		{	}

		/// <summary>
		/// The birth setter and getter pass the value through without checks.
		/// </summary>
		public DateTime	birth
		{
			get { return this.m_birth; }
			set { this.m_birth = value; }
		}
		
		public int modelId
		{
			get { return this.m_modelId; }
			set { this.m_modelId = value; }
		}
		
		public int colorId
		{
			get { return this.m_colorId; }
			set { this.m_colorId = value; }
		}
		
		public int colorSkinId
		{
			get { return this.m_colorSkinId; }
			set { this.m_colorSkinId = value; }
		}
	}
}
