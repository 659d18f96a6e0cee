/*
 * Happening skill that lowers happening HP through ReduceHappeningHPSkill for the current user and
 * building. IsInvocable holds only when at least one of the building's rescue buildings currently
 * has a happening, and Invoke does not repeat that check itself. Deserialize reads the happening
 * skill parameter, skill id and cool time, and each of them is required.
 */
using System;
using System.Linq;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(SkillType.REDUCE_HAPPENING_HP)]
	public class ReduceHappeningHpSkill : HappeningBuildingActiveSkill, IStaticSerializable
	{
		
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			var skillParam_dictionary_obj_ = (HappeningBuildingActiveSkill.HappeningSkillParam)(ObjSerializer.DeserializeImpl(ctx, typeof(HappeningBuildingActiveSkill.HappeningSkillParam),obj)); m_skillParam = skillParam_dictionary_obj_;
			obj = dict["skillId"];
			var skillId_dictionary_obj_ = new Def<President.Models.Defs.ActiveSkillDef>.Ref((new XorInt(Convert.ToInt32(obj),ctx))); m_DescDef = skillId_dictionary_obj_;
			obj = dict["coolTime"];
			var coolTime_dictionary_obj_ = (ScalableTimeSpan)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan),obj)); m_coolTime = coolTime_dictionary_obj_;
		}
		
		public override void Invoke(BuildingModel building)
		{
			var user = Session.current.user;
			President.Models.ReduceHappeningHPActionExtensions.ReduceHappeningHPSkill(user, building);
		}
		
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			// Any stops at the first rescue building that has a happening, and an empty rescue
			// list gives false.
			return building.GetRescueBuildings().Where(x => x.hasHappening).Any();
		}
	}
}
