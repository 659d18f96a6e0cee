/*
 * Base for the item-collection skills; it holds their shared SkillParam and returns it through
 * skillParam.
 */
using UnityEngine;
using Message;

namespace President.Models.Skills
{
	public abstract class CollectItemPassiveSkill : President.Models.Defs.BuildingPassiveSkill
	{
		/// <summary>
		/// This field is filled by the subclasses' Deserialize from the "skillParam" key.
		/// </summary>
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected President.Models.Defs.BuildingPassiveSkill.SkillParam m_skillParam;
		protected CollectItemPassiveSkill() : base(){}
		public override President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return m_skillParam;}}
	}
}
