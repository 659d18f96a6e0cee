/*
 * Active skill that triggers the meteorite defence action for the current user and the given
 * building. It can be invoked only while the session holds at least one MeteoriteAbilityModel
 * among its abilities. Deserialize fills the inherited skill parameter, skill id and cool time
 * from required dictionary keys.
 */
using System.Linq;

namespace President.Models.Skills
{
	[StaticSerializable]	
	[SubClass(SkillType.PROTECT_METEORITE)]
	public class DefenceMeteoriteSkill : DefalutBuildingActiveSkill, IStaticSerializable
	{
		
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			var skillParam_dictionary_obj_ = (President.Models.Defs.BuildingActiveSkill.SkillParam)(ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingActiveSkill.SkillParam),obj)); m_skillParam = skillParam_dictionary_obj_;
			obj = dict["skillId"];
			var skillId_dictionary_obj_ = new Def<President.Models.Defs.ActiveSkillDef>.Ref((new XorInt(System.Convert.ToInt32(obj),ctx))); m_DescDef = skillId_dictionary_obj_;
			obj = dict["coolTime"];
			var coolTime_dictionary_obj_ = (ScalableTimeSpan)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan),obj)); m_coolTime = coolTime_dictionary_obj_;
		}
		
		public override SkillTargetType skillTargetType
		{
			get { return SkillTargetType.NONE; }
		}
		
		public override void Invoke(BuildingModel building)
		{
			var user = Session.current.user;
			President.Models.DefenseMeteoriteActionExtensions.DefenceMeteorite(user, building);
		}
		
		/// <summary>
		/// The result depends on the session abilities alone, so every building gets the same
		/// answer at any given moment.
		/// </summary>
		public override bool IsInvocable(UserModel user, BuildingModel building)
		{
			return Session.current.abilities.OfType<MeteoriteAbilityModel>().Any();
		}		
	}
}
