/*
 * Active skill with no building target. Invoke asks HttpManager to create an event panel and
 * passes CreateEventPanel as the callback, while Deserialize reads only the skill id and cool time
 * and no skill parameter.
 */
using System;

namespace President.Models.Skills
{
	[StaticSerializable]	
	[SubClass(SkillType.CREATE_EVENTPANEL)]
	public class CreateEventPanelSkill : Defs.BuildingActiveSkill, IStaticSerializable
	{
		
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillId"];
			var skillId_dictionary_obj_ = new Def<President.Models.Defs.ActiveSkillDef>.Ref((new XorInt(Convert.ToInt32(obj),ctx))); m_DescDef = skillId_dictionary_obj_;
			obj = dict["coolTime"];
			var coolTime_dictionary_obj_ = (ScalableTimeSpan)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan),obj)); m_coolTime = coolTime_dictionary_obj_;
		}
		
		/// <summary>
		/// NONE means no building has to be chosen, unlike the BUILDING target of the buyout skill.
		/// </summary>
		public override SkillTargetType skillTargetType
		{
			get{ return SkillTargetType.NONE; }
		}
		
		public override void Invoke(BuildingModel building)
		{
			Singleton<HttpManager>.Instance.CreateEventPanel(CreateEventPanel);
		}
		
		private void CreateEventPanel(EventPanel actions)
		{
		}
	}
}
